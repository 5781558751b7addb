/*
 * Shows multi-line ASCII-art posts as colored labels that scroll right to left across the view's
 * canvas. Run accepts a post only if the AA setting is on, the text contains a line break, and it
 * has one of a few art characters or a space, wide space, space run. An accepted post gets a label
 * placed at the view's bottom-right edge, styled from the overflow font settings in a random
 * color, and animated off the left edge over ten seconds.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.View.Controls;

using Canvas = System.Windows.Controls.Canvas;

namespace NicoHeehaw.View.Niconico.ResView
{
    public class FlowAA : IResView
    {
        NicoLiveModule nlm;
        public FlowAA(NicoLiveModule n)
        {
            nlm = n;
        }

        public void Load()
        {
        }

        public void Unload()
        {
        }

        public bool Run(Bbs.BbsResItem item)
        {
            // A false result tells NicoLiveModule the post was not shown; once the check passes,
            // AA作成 returns true even when layout fails.
            return AA判定(item) && AA作成(item);
        }

        private bool AA判定(Bbs.BbsResItem res)
        {
            if (!SettingManager.NicoHeehaw.Niconico.Overflow_AAEnable)
            {
                return false;
            }

            if (!res.Text.Contains("\r\n"))
                return false;

            if (res.Text.Contains("／"))
                return true;
            if (res.Text.Contains("＼"))
                return true;
            if (res.Text.Contains("└"))
                return true;
            if (res.Text.Contains("┘"))
                return true;
            if (res.Text.Contains(" 　 "))
                return true;

            return false;
        }
        private bool AA作成(Bbs.BbsResItem res)
        {
            FlowTextLabel flowAA = new FlowTextLabel();
            flowAA.Content = AAparseText(res.Text);
            flowAA.Left = nlm.View.Width;
            flowAA.Top = nlm.View.Height;
            flowAA.FontFamily = new FontFamily(SettingManager.NicoHeehaw.Niconico.Overflow_FontFamily);
            flowAA.FontSize = SettingManager.NicoHeehaw.Niconico.Overflow_FontSize;
            flowAA.FontWeight = SettingManager.NicoHeehaw.Niconico.Overflow_FontBold ? FontWeights.Bold : FontWeights.Regular;
            flowAA.Foreground = new SolidColorBrush(GetFontColor());
            // The label is added to the canvas before UpdateLayout so that its Width and Height
            // get measured.
            nlm.View.drawCanvas.Children.Add(flowAA);

            try
            {
                flowAA.UpdateLayout();
            }
            catch (System.Exception e)
            {
                Log.Debug(res);
                Log.Debug(e);
                flowAA.Remove();
                // A failed layout removes the label but still reports success, so the post is
                // dequeued rather than retried.
                return true;
            }
            // Starting at Top equal to the view height and subtracting the measured height puts
            // the label's bottom on the view's bottom edge.
            flowAA.Top -= flowAA.Height;
            AAアニメーション(flowAA);

            return true;
        }

        private void AAアニメーション(FlowTextLabel flowAA)
        {
            // Left runs from the view width to minus the label width, so the label enters at the
            // right edge and leaves fully past the left edge.
            var da = new DoubleAnimation(nlm.View.Width, -flowAA.Width, 10.秒().ToDuration());
            flowAA.AnimationAndDelete(Canvas.LeftProperty, da);
        }

        private string AAparseText(string text)
        {
            //文字修正
            text = text.Replace("&lt;", "<");
            text = text.Replace("&gt;", ">");
            // &amp; is replaced after &lt; and &gt;, so text like "&amp;lt;" turns into "&lt;" and
            // not "<".
            text = text.Replace("&amp;", "&");
            text = text.Replace("&quot;", "\"");
            // This runs after the entity replacements, so an escaped &lt;br&gt; also becomes a
            // line break.
            text = text.Replace("<br>", "\r\n");
            return text;
        }

        public System.Windows.Media.Color GetFontColor()
        {
            return NicoHeehaw.Framework.Extensions.GetRandomColor();
        }
    }
}
