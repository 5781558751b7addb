/*
 * A window that shows a thread's posts over its drawCanvas and posts new ones from txtKakikomi,
 * built only through Create, which makes its NiconicoViewModel and sets the window's DataContext
 * to it. The constructor builds four modules on the window and a FlowText on NicoLiveModule. The
 * window's own Loaded handler copies the stored placement, view modes and posting fields into the
 * view model and then loads the modules. Closed unloads them in the reverse order and copies the
 * view model's values back into the settings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bbs;
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.View.Niconico;
using NicoHeehaw.View.Niconico.ResView;
using NicoHeehaw.ViewModel;
using NicoHeehaw.ViewModel.IView;

namespace NicoHeehaw.View
{
	/// <summary>
	/// NiconicoView.xaml の相互作用ロジック
	/// </summary>
	public partial class NiconicoView : Window, INiconicoView
	{
		/// <summary>
		/// Hides Window.DataContext with a typed view of it; the `as` cast gives null when the base
		/// value is not a NiconicoViewModel, so the Loaded and Closed handlers need Create to have
		/// set it first.
		/// </summary>
		public new NiconicoViewModel DataContext { get { return base.DataContext as NiconicoViewModel; } set { base.DataContext = value; } }

		public MainView ArgParent { get; private set; }
		public string ArgTitle { get; private set; }
		public string ArgUrl { get; private set; }

		/// <summary>
		/// Read through SettingManager on each use, so the writes in NiconicoView_Closed go
		/// straight into the shared settings object.
		/// </summary>
		public NicoHeehaw.Framework.Manager.Setting.Niconico Setting { get { return SettingManager.NicoHeehaw.Niconico; } }

		public MouseModule MouseModule { get; private set; }
		public FrameModule FrameModule { get; private set; }
		public DockModule DockModule { get; private set; }
		public NicoLiveModule NicoLiveModule { get; private set; }
		private FlowText FlowText { get; set; }

		/// <summary>
		/// The window's events are forwarded to the view model, as SettingView.Create does for Loaded.
		/// </summary>
		public static NiconicoView Create(MainView parent, string title, string url)
		{
			var view = new NiconicoView();
			var viewModel = new NiconicoViewModel(view);

			view.ArgParent = parent;
			view.ArgTitle = title;
			view.ArgUrl = url;

			view.Loaded += viewModel.OnLoaded;
			view.Closed += viewModel.OnClosed;
			view.SizeChanged += viewModel.OnSizeChanged;
			view.MouseDown += viewModel.OnMouseDown;
			view.MouseUp += viewModel.OnMouseUp;
			view.MouseMove += viewModel.OnMouseMove;
			view.MouseDoubleClick += viewModel.OnMouseDoubleClick;

			view.DataContext = viewModel;
			return view;
		}

		/// <summary>
		/// Private, so every window comes from Create and has its view model and argument values.
		/// </summary>
		private NiconicoView()
		{
			InitializeComponent();

			MouseModule = new MouseModule(this);
			FrameModule = new FrameModule(this);
			DockModule = new DockModule(this);
			NicoLiveModule = new NicoLiveModule(this);
			// FlowText is built on NicoLiveModule, so NicoLiveModule must exist first.
			FlowText = new FlowText(NicoLiveModule);

			// These handlers are added here, before Create adds the view model's, so WPF, which
			// calls an element's handlers in the order they were added, runs these first.
			this.Loaded += NiconicoView_Loaded;
			this.Closed += NiconicoView_Closed;
		}

		/// <summary>
		/// The stored placement, view modes and posting fields are applied before the modules load,
		/// and saved back when the window closes.
		/// </summary>
		private void NiconicoView_Loaded(object sender, RoutedEventArgs e)
		{
			DataContext.Top = Setting.Window.Top;
			DataContext.Left = Setting.Window.Left;
			DataContext.Width = Setting.Window.Width;
			DataContext.Height = Setting.Window.Height;

			DataContext.IsViewFlow = Setting.ShowViewFlow;
			DataContext.IsViewOneList = Setting.ShowViewOneList;
			DataContext.IsViewList = Setting.ShowViewList;
			DataContext.IsViewNone = Setting.ShowViewNone;
			DataContext.IsKakikomiShow = Setting.ShowKakiko;
			DataContext.KakikomiName = SettingManager.NicoHeehaw.KakikoName;
			DataContext.KakikomiMail = SettingManager.NicoHeehaw.KakikoMail;

			// Modules load only after the view model holds the settings, and NiconicoView_Closed
			// unloads them in the reverse order.
			MouseModule.Load();
			FrameModule.Load();
			DockModule.Load();
			NicoLiveModule.Load();
			FrameModule.ShowSplash();
		}

		private void NiconicoView_Closed(object sender, EventArgs e)
		{
			// The modules are unloaded before the view model's values are copied back.
			NicoLiveModule.Unload();
			DockModule.Unload();
			FrameModule.Unload();
			MouseModule.Unload();

			Setting.Window.Top = DataContext.Top;
			Setting.Window.Left = DataContext.Left;
			Setting.Window.Width = DataContext.Width;
			Setting.Window.Height = DataContext.Height;

			Setting.ShowViewFlow = DataContext.IsViewFlow;
			Setting.ShowViewOneList = DataContext.IsViewOneList;
			Setting.ShowViewList = DataContext.IsViewList;
			Setting.ShowViewNone = DataContext.IsViewNone;
			Setting.ShowKakiko = DataContext.IsKakikomiShow;
			SettingManager.NicoHeehaw.KakikoName = DataContext.KakikomiName;
			SettingManager.NicoHeehaw.KakikoMail = DataContext.KakikomiMail;
		}

		/// <summary>
		/// Flows the text across drawCanvas; callers may be on any thread.
		/// </summary>
		public void FlowMessage(string message)
		{
			// The message becomes a BbsResItem with only Text set, so No stays 0 and Url null.
			this.DispatchASync(() => FlowText.Run(new BbsResItem() { Text = message }));
		}

		public void StartFlowText(string text)
		{
			FlowMessage(text);
		}

		/// <summary>
		/// Shift+Enterで書き込み
		/// </summary>
		private void txtKakikomi_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Any other key returns without setting Handled, so the text box still gets it.
			if (e.Key != Key.Enter || (Keyboard.Modifiers & ModifierKeys.Shift) == 0)
			{
				return;
			}
			// Set before the empty check, so Shift+Enter never reaches the text box, even when
			// there is nothing to post.
			e.Handled = true;

			var text = txtKakikomi.Text;
			if (text.HasNone())
			{
				return;
			}
			try
			{
				// The box is cleared only when Kakiko returns; if it throws, the text stays and
				// the exception's message flows over drawCanvas.
				KakikoManager.Kakiko(NicoLiveModule.Url, DataContext.KakikomiName, DataContext.KakikomiMail, text);
				txtKakikomi.Text = "";
			}
			catch (Exception ex)
			{
				FlowMessage(ex.Message);
			}
		}

		/// <summary>
		/// 表示方法は4つのうち1つ: 選んだ項目だけを立てて、ほかの3つを下ろす
		/// </summary>
		private void ResView_Click(object sender, RoutedEventArgs e)
		{
			// A header that matches none of the four labels sets all four flags to false; "リスト",
			// for example, sets only IsViewList to true.
			var header = (string)((MenuItem)sender).Header;
			DataContext.IsViewFlow = header == "流れる";
			DataContext.IsViewOneList = header == "一行";
			DataContext.IsViewList = header == "リスト";
			DataContext.IsViewNone = header == "非表示";
			NicoLiveModule.UpdateResView();
		}

		private void Refresh_Click(object sender, RoutedEventArgs e)
		{
			NicoLiveModule.Refresh();
		}

		private void Close_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
