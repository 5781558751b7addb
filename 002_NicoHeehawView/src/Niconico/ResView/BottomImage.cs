/*
 * Run accepts a post only when image display is enabled and the text contains a link matching
 * ImageUrlMatch. It hands the fetch off and returns true at once. Load starts the one-second timer
 * and Unload disposes it. Each tick takes one path on the view's dispatcher and scales the image
 * to fit nlm.ImageWidth by nlm.ImageHeight while keeping its aspect ratio. It then adds the image
 * to drawImage and passes three animations for width and opacity.
 */
using Bbs;
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using NicoHeehaw.View.Controls;
using System.Windows.Threading;

namespace NicoHeehaw.View.Niconico.ResView
{
    /// <summary>
    /// Pulls image links out of posts. Files are fetched on the thread pool and their paths queued
    /// under the queue's lock. One queued image is shown per second, then animated in and out.
    /// </summary>
    public class BottomImage : IResView, IModule
    {
        const string ImageUrlMatch = @"(ttp://[-_\.!~*\'()a-zA-Z0-9;\/?:\@&=+\$,%#]+\.(?:jpg|jpeg|gif|png|bmp))";
        NicoLiveModule nlm;
        NicoImage[] Images = new NicoImage[100];
        System.Collections.Generic.Queue<string> ImagePaths = new System.Collections.Generic.Queue<string>();
        Framework.Utility.TimerExeonce ImageTimer;

        #region 読込と破棄
        public BottomImage(NicoLiveModule n)
        {
            nlm = n;
        }
        public void Load()
        {
            //タイマー作成
            ImageTimer = new Framework.Utility.TimerExeonce(画像表示Tick, 1.秒());
        }
        public void Unload()
        {
            if (ImageTimer != null)
            {
                ImageTimer.Dispose();
                ImageTimer = null;
            }
        }
        #endregion

        #region 画像App - Run()
        public bool Run(BbsResItem res)
        {
            // The && short-circuits, so 画像作成 runs only when a link matched.
            return 画像判定(res) && 画像作成(res);
        }
        #endregion

        #region 画像判定 - 画像判定
        private bool 画像判定(BbsResItem res)
        {
            if (!SettingManager.NicoHeehaw.ImageEnable) { return false; }
            return res.Text.RegMatch(ImageUrlMatch).Success;
        }
        #endregion

        #region 画像作成 - 画像作成
        private bool 画像作成(BbsResItem res)
        {
            var matchs = res.Text.RegMatches(ImageUrlMatch);
            if (matchs.Count == 0) { return true; }

            // Fetching runs on the thread pool. Each link has its own try, so one failed or empty
            // result skips only that link.
            this.ThreadPool(new WaitCallback((o) =>
            {
                foreach (System.Text.RegularExpressions.Match m in matchs)
                {
                    try
                    {
                        var url = "h" + m.Value;
                        var path = ImageManager.Get(url);
                        if (path.HasNone()) { continue; }
                        // Locked because pool threads add paths while the timer removes them.
                        lock (ImagePaths.SyncRoot()) { ImagePaths.Enqueue(path); }
                    }
                    catch { }
                }
            }));

            return true;
        }
        #endregion

        #region 画像描画 - 画像表示Tick
        private void 画像表示Tick()
        {
            // Checked first so that an empty queue posts no work to the dispatcher.
            if (ImagePaths.Count == 0) { return; }

            nlm.View.DispatchASync(new Action(() =>
            {
                BitmapImage im = null;
                try
                {
                    string path;
                    lock (ImagePaths.SyncRoot()) { path = ImagePaths.Dequeue(); }
                    im = new BitmapImage(new Uri(path));
                }
                catch { return; }

                var img = new NicoImage();
                var r = GetFitSize(im);
                img.Width = r.Width;
                img.Height = r.Height;
                img.VerticalAlignment = VerticalAlignment.Bottom;
                img.Stretch = Stretch.Uniform;
                img.Source = im;
                nlm.View.drawImage.Children.Add(img);

                //画像アニメーション
                画像アニメーション(img);
            }));
        }
        #endregion

        #region 描画LX - GetFitSize
        /// <summary>
        /// The larger of the two ratios decides the scale. Example: a 400x200 area with an 800x200
        /// image gives ratios 2 and 1, so the result is 400x100. A 200x400 image gives 0.5 and 2,
        /// so the result is 100x200.
        /// </summary>
        private System.Drawing.Rectangle GetFitSize(BitmapImage img)
        {
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle();
            var vw = nlm.ImageWidth;
            var vh = nlm.ImageHeight;
            var iw = img.Width;
            var ih = img.Height;

            var hireW = iw / vw;
            var hireH = ih / vh;

            if (hireH < hireW)
            {
                rect = new System.Drawing.Rectangle(0, 0, (int)vw, (int)(ih / hireW));
            }
            else
            {
                rect = new System.Drawing.Rectangle(0, 0, (int)(iw / hireH), (int)vh);
            }
            return rect;
        }
        #endregion

        #region 描画LX - 画像アニメーション
        private void 画像アニメーション(NicoImage img)
        {
            var ani1Time = 500.ミリ秒().ToDuration();
            // Read from the settings. The second animation holds opacity at 1 for this long,
            // between the 500 ms growth from 0 to full width and the 500 ms shrink back to 0.
            var ani2Time = SettingManager.NicoHeehaw.ImageTime.ToDuration();
            var ani3Time = 500.ミリ秒().ToDuration();
            var doubleAnimation1 = new DoubleAnimation
            {
                From = 0,
                To = img.Width,
                Duration = ani1Time
            };
            var doubleAnimation2 = new DoubleAnimation
            {
                From = 1,
                To = 1,
                Duration = ani2Time
            };
            var doubleAnimation3 = new DoubleAnimation
            {
                From = img.Width,
                To = 0,
                Duration = ani3Time
            };

            //アニメーション作成
            img.AnimationAndDelete(
                FrameworkElement.WidthProperty, doubleAnimation1,
                UIElement.OpacityProperty, doubleAnimation2,
                FrameworkElement.WidthProperty, doubleAnimation3
            );
        }
        #endregion
    }
}
