/*
 * Main window that restores its position, size and direct URL from the settings into the view
 * model when loaded. When closed, it writes them back and shuts down the application. While open,
 * it listens for commands forwarded by another launch and opens their second argument as a URL,
 * just as it does with its own start-up command line. It also opens the Niconico window, the
 * setting window and message boxes on request.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using NicoHeehaw.ViewModel;
using NicoHeehaw.ViewModel.IView;

using NicoHeehaw.View.Niconico.ResView;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.Framework.Manager.Remoting;
using System.Windows.Threading;
using NicoHeehaw.Framework;

namespace NicoHeehaw.View
{
	/// <summary>
	/// MainView.xaml の相互作用ロジック
	/// </summary>
	public partial class MainView : Window, IMainView
	{



		public new MainViewModel DataContext { get { return base.DataContext as MainViewModel; } set { base.DataContext = value; } }

		/// <summary>
		/// Use this factory rather than the private constructor so the view model is created with
		/// this view and set as DataContext before loading.
		/// </summary>
		public static MainView Create()
		{
			var view = new MainView();
			var viewModel = new MainViewModel(view);

			view.DataContext = viewModel;
			return view;
		}

		private MainView()
		{
			InitializeComponent();
			// Manual sizing keeps the Width and Height restored from settings instead of letting
			// the content decide the size.
			SizeToContent = System.Windows.SizeToContent.Manual;

			this.Loaded += MainView_Loaded;
			this.Closed += MainView_Closed;
		}

		private void MainView_Loaded(object sender, RoutedEventArgs e)
		{
			DataContext.Top = SettingManager.NicoHeehaw.Main.Window.Top;
			DataContext.Left = SettingManager.NicoHeehaw.Main.Window.Left;
			DataContext.Width = SettingManager.NicoHeehaw.Main.Window.Width;
			DataContext.Height = SettingManager.NicoHeehaw.Main.Window.Height;

			DataContext.DirectUrl = SettingManager.NicoHeehaw.Main.DirectUrl;

			//2重起動対策
			StartUpManager.Server.RemotingObject.OnTrance += TraceInstance_OnTrance;

			//初回起動時にコマンドラインが指定されていたら、コマンドを渡す
			ExecuteCommandLine(Environment.GetCommandLineArgs());
		}



		private void MainView_Closed(object sender, EventArgs e)
		{
			//2重起動対策
			StartUpManager.Server.RemotingObject.OnTrance -= TraceInstance_OnTrance;

			SettingManager.NicoHeehaw.Main.Window.Top = DataContext.Top;
			SettingManager.NicoHeehaw.Main.Window.Left = DataContext.Left;
			SettingManager.NicoHeehaw.Main.Window.Width = DataContext.Width;
			SettingManager.NicoHeehaw.Main.Window.Height = DataContext.Height;

			SettingManager.NicoHeehaw.Main.DirectUrl = DataContext.DirectUrl;
			// Closing this window ends the whole application.
			Application.Current.Shutdown();
		}

		private void TraceInstance_OnTrance(NicoRemotingObject.RemotingObjectEventArg e)
		{
			ExecuteCommandLine(e.CommandArgs);
		}

		void ExecuteCommandLine(string[] commandLine)
		{

			this.DispatchASync(() =>
			{
				// Element 0 is the program path, so a URL is opened only when a second element
				// exists; a one-element array does nothing.
				if (2 <= commandLine.Length)
				{
					DataContext.UrlOpen(commandLine[1], "");
				}
			});
		}

		public void ShowNiconico(string url, string title)
		{
			this.DispatchASync(() =>
			{
				var view = NiconicoView.Create(this, title, url);
				view.Show();
			});
		}

		//----------------------------

		public void ShowSetting()
		{
			this.DispatchASync(() =>
			{
				var view = SettingView.Create();
				view.Owner = this;
				view.ShowDialog();
			}
			);
		}

		public void ShowDialog(string message)
		{
			this.DispatchASync(() => MessageBox.Show(this, message));
		}




	}
}
