/*
 * Scrolls response text across the view in rows, right to left. Each response is placed in the
 * first row whose previous label has fully entered the view. The label is then measured,
 * positioned and animated. Its row slot in flowLasted is updated so that later calls can test that
 * row again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Bbs;
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.View.Controls;

namespace NicoHeehaw.View.Niconico.ResView
{
    public class FlowText : IResView, IModule
    {
        NicoLiveModule nlm;

        /// <summary>
        /// Holds the most recently added label for each row, indexed by row number. A null entry
        /// means the row has never been used.
        /// </summary>
        private FlowTextLabel[] flowLasted = new FlowTextLabel[400];

        public FlowText(NicoLiveModule n)
        {
            nlm = n;
        }

        public void Load()
        {
        }

        public void Unload()
        {
        }

        public bool Run(BbsResItem res)
        {
            return ラベル表示(res);
        }

        /// <summary>
        /// 空いている行にラベルをAddし、流す。
        /// </summary>
        /// <param name="res"></param>
        /// <returns>false...空いている行なし、true...正常終了</returns>
        bool ラベル表示(BbsResItem res)
        {
            // Picks the lowest row, up to nlm.RowMax, that is either unused or whose last label's
            // right edge (Left + Width) is no longer beyond View.Width.
            int lastElementInex = -1;

            for (int i = 0; i < nlm.RowMax; i++)
            {
                FlowTextLabel flowtext = flowLasted[i];

                if (flowtext == null)
                {
                    lastElementInex = i;
                    break;
                }

                if (!(nlm.View.Width < flowtext.Left + flowtext.Width))
                {
                    lastElementInex = i;
                    break;
                }
            }

            // When every row is still occupied, the response is declined so that the caller's
            // other views can try it.
            if (lastElementInex == -1)
            {
                return false;
            }

            FlowTextLabel lastElement = flowLasted[lastElementInex];

            var ラベル = new FlowTextLabel();
            // The label starts above the canvas so that it can be laid out and measured before it
            // is moved into place.
            ラベル.Top = -nlm.Setting.Overflow_FontSize - 30;
            ラベル.Left = 0;
            ラベル.FontFamily = new FontFamily(SettingManager.NicoHeehaw.Niconico.Overflow_FontFamily);
            ラベル.FontSize = SettingManager.NicoHeehaw.Niconico.Overflow_FontSize;
            ラベル.FontWeight = SettingManager.NicoHeehaw.Niconico.Overflow_FontBold ? FontWeights.Bold : FontWeights.Regular;
            ラベル.Foreground = new SolidColorBrush(GetFontColor());
            ラベル.Content = ラベルparseText(res.Text);

            if (KakikoManager.ContainsText(res))
            {
                ラベル.BorderBrush = new SolidColorBrush(Colors.Red);
                ラベル.BorderThickness = new Thickness(3);
            }

            nlm.View.drawCanvas.Children.Add(ラベル);

            // If layout throws, the label is logged and removed, but true is still returned, so
            // the response counts as handled.
            try
            {
                ラベル.UpdateLayout();
            }
            catch (Exception e)
            {
                Log.Debug(res);
                Log.Debug(e);
                ラベル.Remove();
                return true;
            }

            double posX = 0;
            // The row sets the vertical position. For example, row 2 with a font size of 24 gives
            // Top 48.
            double posY = lastElementInex * nlm.Setting.Overflow_FontSize;

            if (lastElement != null)
            {
                posX = lastElement.Left + lastElement.Width;
            }

            // The chosen row's last right edge is at most View.Width, so the label always starts
            // just off the right edge of the view.
            if (posX < nlm.View.Width)
            {
                posX = nlm.View.Width;
            }
            ラベル.Left = posX;
            ラベル.Top = posY;

            ラベルのアニメ開始(ラベル);
            // This label is recorded last, after it is positioned, so the next row test measures
            // it.
            flowLasted[lastElementInex] = ラベル;

            return true;
        }

        private void ラベルのアニメ開始(FlowTextLabel flowText)
        {
            // The animation slides Left from the view's right edge to minus the label's width,
            // which takes the label fully off the left side.
            DoubleAnimation 横アニメ =
            new DoubleAnimation()
            {
                From = nlm.View.Width,
                To = -flowText.Width,
                Duration = SettingManager.NicoHeehaw.Niconico.Overflow_MojiTime.ToDuration()
            };

            flowText.AnimationAndDelete(Canvas.LeftProperty, 横アニメ);

        }

        private string ラベルparseText(string text)
        {
            //>から始まるレス番参照を除去
            text = text.RegReplace("[>＞]+[0-9０-９]+([\\-ー][0-9０-９]+)?", "");
            text = text.Replace("\r\n", "");
            text = text.TrimSpace();

            // Text is cut to Overflow_Mojisuu characters. For example, a limit of 30 keeps the
            // first 30 of 45 characters.
            if (SettingManager.NicoHeehaw.Niconico.Overflow_Mojisuu < text.Length)
            {
                text = text.Substring(0, SettingManager.NicoHeehaw.Niconico.Overflow_Mojisuu);
            }
            return text;
        }

        public Color GetFontColor()
        {
            // Each label gets its own random color.
            return Extensions.GetRandomColor();
        }
    }
}
