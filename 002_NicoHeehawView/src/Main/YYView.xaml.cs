/*
 * Code-behind for the YYView user control; it only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace NicoHeehaw.View.Main
{
    /// <summary>
    /// YYView.xaml の相互作用ロジック
    /// </summary>
    public partial class YYView : UserControl
    {
        public YYView()
        {
            InitializeComponent();
        }
    }
}
