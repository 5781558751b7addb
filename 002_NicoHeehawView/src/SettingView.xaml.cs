/*
 * Settings window whose Create method builds its view model, hooks the view model's OnLoaded to
 * the Loaded event and sets the view model as DataContext.
 */
using System.Windows;
using NicoHeehaw.ViewModel.IView;
using NicoHeehaw.ViewModel;

namespace NicoHeehaw.View
{
    public partial class SettingView : Window, ISettingView
    {


        public static SettingView Create()
        {
            var view = new SettingView();
            var viewModel = new SettingViewModel(view);

            view.Loaded += viewModel.OnLoaded;

            view.DataContext = viewModel;

            return view;
        }

        public SettingView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Public Close that simply calls Window.Close.
        /// </summary>
        public new void Close()
        {
            base.Close();
        }


        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {

        }
    }
}
