/*
 * Opens a board item's link: the clicked control's Tag supplies the item, and the TabPart
 * DataContext leads to the top view model's UrlOpen.
 */
using NicoHeehaw.ViewModel;
using NicoHeehaw.ViewModel.Main;
using System.Windows;
using System.Windows.Controls;

namespace NicoHeehaw.View.Main
{
	/// <summary>
	/// BoardView.xaml の相互作用ロジック
	/// </summary>
	public partial class BoardView : UserControl
	{
		public BoardView()
		{
			InitializeComponent();
		}

		private void Show_Click( object sender, RoutedEventArgs e )
		{
			var t = DataContext as TabPart;
			var vm = t.TopViewModel;
			var s = sender as Control;
			var i = s.Tag as Bbs.IBbsItem;
			vm.UrlOpen( i.Url, i.Text );
		}
	}
}
