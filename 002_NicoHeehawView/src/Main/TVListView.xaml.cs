/*
 * Code-behind whose constructor only loads the control's XAML-defined content.
 */
using System.Windows.Controls;

namespace NicoHeehaw.View.Main
{
    public partial class TVListView : UserControl
    {
        public TVListView()
        {
            InitializeComponent();
        }
    }
}
