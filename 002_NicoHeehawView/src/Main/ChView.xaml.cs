/*
 * Code-behind for a user control whose button opens the URL stored in its Tag. It calls UrlOpen on
 * the top view model of the TabPart data context and passes an empty second argument.
 */
using System.Windows;
using System.Windows.Controls;

namespace NicoHeehaw.View.Main
{
    /// <summary>
    /// ChView.xaml の相互作用ロジック
    /// </summary>
    public partial class ChView : UserControl
    {
        public ChView()
        {
            InitializeComponent();
        }

        private void Show_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as ViewModel.Main.TabPart;
            var TopVM = vm.TopViewModel;
            var btn = sender as Control;
            TopVM.UrlOpen(btn.Tag as string, "");
        }
    }
}
