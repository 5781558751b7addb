/*
 * Shows or hides the frame rectangle of a NiconicoView depending on where the pointer is. Load
 * starts a 500 ms timer. Each tick is run through the view's dispatcher, reads the pointer's
 * screen position and tests it against two rectangles built around the window. IsShowOne is a
 * request for a single tick and is cleared after every tick. IsShowInfinity stays on while the
 * ShowSplash animation runs.
 */
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.Framework.Utility;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace NicoHeehaw.View.Niconico
{
    public class FrameModule : IModule
    {
        /// <summary>
        /// The margin added outside, and taken inside, each window edge when building the two test
        /// rectangles.
        /// </summary>
        public const double 許容範囲 = 40;

        public bool IsShowOne { get; set; }

        public bool IsShowInfinity { get; set; }

        /// <summary>
        /// Mirrors the frame's current state so that frameShow only touches the rectangle when the
        /// state changes.
        /// </summary>
        public bool IsShow { get; set; }

        TimerExeonce timer;
        NiconicoView View;
        Point oldMousePos;

        #region debug
        public string Debug
        {
            get
            {
                return "";
            }
        }
        #endregion

        public FrameModule(NiconicoView view)
        {
            this.View = view;
        }

        #region LoadUnload読込と破棄
        public void Load()
        {
            //タイマー作成
            timer = new TimerExeonce(frameTick, 500);
            frameShow(false);
        }
        public void Unload()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }
        #endregion

        #region フレームタイマー - private void frameTick()
        private void frameTick()
        {
            View.DispatchASync(() =>
            {
                //マウス位置取得
                System.Drawing.Point p = System.Windows.Forms.Control.MousePosition;
                // Converted to a WPF Point so it can be compared with oldMousePos and tested
                // against the rectangles below.
                System.Windows.Point p2 = new System.Windows.Point(p.X, p.Y);
                // A pointer that has not moved since the last tick hides the frame, unless
                // IsShowOne or IsShowInfinity asks for it.
                if (p2 == oldMousePos && !(IsShowOne || IsShowInfinity)) { frameShow(false); return; }

                //ウィンドウサイズ取得
                Point topLeft = new Point(View.Left, View.Top);
                Point bottomRight = new Point(View.Left + View.Width, View.Top + View.Height);
                Rect viewRect = new Rect(topLeft, bottomRight);
                // Example: a window at (100,100) sized 400x300 gives inRect at (140,140) sized
                // 320x220 and outRect at (60,60) sized 480x380.
                Rect inRect = new Rect(viewRect.Left + 許容範囲, viewRect.Top + 許容範囲, viewRect.Width - 許容範囲 * 2, viewRect.Height - 許容範囲 * 2);
                Rect outRect = new Rect(viewRect.Left - 許容範囲, viewRect.Top - 許容範囲, viewRect.Width + 許容範囲 * 2, viewRect.Height + 許容範囲 * 2);

                //範囲内なら表示
                var inview = outRect.InPoint(p2);
                var outview = inRect.OutPoint(p2);
                if ((inview && outview) || (IsShowOne || IsShowInfinity))
                {
                    frameShow(true);
                }
                else
                {
                    frameShow(false);
                }
                oldMousePos = p2;
                // Cleared after every tick, so a single request keeps the frame visible for one
                // tick. MouseModule sets it again on each drag or resize step.
                IsShowOne = false;
            });
        }
        #endregion

        #region フレームの表示
        private void frameShow(bool show)
        {
            if (IsShow == show) { return; }
            IsShow = show;
            if (show)
            {
                // Both the stroke and the visibility are changed so that the two always agree.
                View.rctFrame.Stroke = new SolidColorBrush(Colors.Green);
                View.rctFrame.Visibility = Visibility.Visible;
            }
            else
            {
                View.rctFrame.Stroke = new SolidColorBrush(Colors.Transparent);
                View.rctFrame.Visibility = Visibility.Hidden;
            }
        }

        public void ShowSplash()
        {
            // Keeps the frame shown on every tick while the fill fades from white to transparent
            // over 1.5 s. Completed clears the flag and removes rctFrame's Fill.
            IsShowInfinity = true;

            var fnAnm = new ColorAnimation();
            fnAnm.From = Colors.White;
            fnAnm.To = Colors.Transparent;
            fnAnm.Duration = new Duration(TimeSpan.FromMilliseconds(1500));
            fnAnm.Completed += (_, __) =>
            {
                IsShowInfinity = false;
                View.rctFrame.Fill = null;
            };
            View.rctFrameFill.BeginAnimation(SolidColorBrush.ColorProperty, fnAnm);
        }
        #endregion
    }
}
