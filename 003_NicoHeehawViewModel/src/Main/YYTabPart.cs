/*
 * YY tab that only sets its header values: unselected, black text and a hidden close button; all
 * other behaviour comes from TabPart.
 */
using NicoHeehaw.Framework;
using System.Windows.Media;
using Bbs;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.Framework.Manager.Setting;

namespace NicoHeehaw.ViewModel.Main
{
    public class YYTabPart : TabPart
    {
        public YYTabPart()
            : base()
        {
            this.Title = "YY";
            this.Enabled = true;
            this.Selected = false;
            this.ForeColor = new SolidColorBrush(Colors.Black);
            this.CloseVisible = System.Windows.Visibility.Hidden;
        }
    }
}
