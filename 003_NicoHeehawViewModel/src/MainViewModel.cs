/*
 * Main window view model that keeps the window geometry, title and hint text, owns the list of
 * tabs, and routes user commands. The constructor seeds two fixed tabs, and every tab it adds gets
 * this as TopViewModel, which a tab uses to close itself. Refresh goes to the selected tab. The
 * direct-URL command sends the typed address through UrlOpen, which opens the live window, a board
 * tab, or an unsupported-address dialog through the IMainView given at construction. The hint
 * command shows a new random tip.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.ViewModel.IView;
using NicoHeehaw.ViewModel.Main;

namespace NicoHeehaw.ViewModel
{
	public class MainViewModel : NicoHeehaw.Framework.ViewModel
	{
		private IMainView View
		{
			get; set;
		}

		private double _top = 0;
		private double _left = 0;
		private double _width = 0;
		private double _height = 0;
		private string _title;
		private string _directurl;
		private string _hint;

		private ObservableCollection<TabPart> _tabitems;

		public double Top
		{
			get { return _top; }
			set
			{
				if (_top == value) { return; }
				_top = value;
				OnPropertyChanged("Top");
			}
		}

		public double Left
		{
			get { return _left; }
			set
			{
				if (_left == value) { return; }
				_left = value;
				OnPropertyChanged("Left");
			}
		}

		public double Width
		{
			get { return _width; }
			set
			{
				if (_width == value) { return; }
				_width = value;
				OnPropertyChanged("Width");
			}
		}

		public double Height
		{
			get { return _height; }
			set
			{
				if (_height == value) { return; }
				_height = value;
				OnPropertyChanged("Height");
			}
		}

		public string Title
		{
			get { return _title; }
			set
			{
				if (_title == value) { return; }
				_title = value;
				OnPropertyChanged("Title");
			}
		}

		public string DirectUrl
		{
			get { return _directurl; }
			set
			{
				if (_directurl == value) { return; }
				_directurl = value;
				OnPropertyChanged("DirectUrl");
			}
		}

		public string Hint
		{
			get { return _hint; }
			set
			{
				if (_hint == value) { return; }
				_hint = value;
				OnPropertyChanged("Hint");
			}
		}

		public ObservableCollection<TabPart> TabItems
		{
			get { return _tabitems; }
			set
			{
				if (_tabitems == value) { return; }
				_tabitems = value;
				OnPropertyChanged("TabItems");
			}
		}

		private TabPart CurrentTab
		{
			get
			{
				// Returns the first tab whose Selected is true. With no selected tab it throws, so
				// RefreshCommand fails instead of doing nothing.
				foreach (var i in TabItems)
				{
					if (i.Selected)
					{
						return i;
					}
				}
				throw new Exception();
			}
		}

		/// <summary>
		/// Shared by every GetHint call and created once, so repeated hints draw from one sequence.
		/// </summary>
		private Random r = new Random();

		public MainViewModel(IMainView main)
		{
			View = main;
			// Field initializers run before the constructor body, so r already exists when GetHint
			// runs here.
			Hint = GetHint();

			TabItems = new ObservableCollection<TabPart>();
			// TopViewModel is set on each tab so that its close command can remove it from this
			// collection.
			TabItems.Add(new ChTabPart() { TopViewModel = this });
			TabItems.Add(new LivedoorTabPart() { TopViewModel = this });
		}

		#region Event

		public event EventHandler Loaded
		{
			add { _loaded += value; }
			remove { _loaded -= value; }
		}

		/// <summary>
		/// Starting with an empty delegate keeps the invocation list non-null, so OnLoaded and
		/// OnClosed can call it with no null check even when nothing has subscribed. Loaded and
		/// Closed only add to or remove from it.
		/// </summary>
		private event EventHandler _loaded = delegate { };

		public void OnLoaded(object sender, EventArgs e)
		{
			_loaded(sender, e);
		}

		public event EventHandler Closed
		{
			add { _closed += value; }
			remove { _closed -= value; }
		}

		private event EventHandler _closed = delegate { };

		public void OnClosed(object sender, EventArgs e)
		{
			_closed(sender, e);
		}

		#endregion

		#region RefreshCommand

		private RelayCommand _refreshcommand;
		public System.Windows.Input.ICommand RefreshCommand
		{
			get
			{
				if (_refreshcommand == null)
				{
					_refreshcommand = new RelayCommand(ExcuteRefreshCommand, CanExcuteRefreshCommand);
				}
				return _refreshcommand;
			}
		}

		private bool CanExcuteRefreshCommand(object param)
		{
			return true;
		}

		private void ExcuteRefreshCommand(object param)
		{
			CurrentTab.Refresh();
		}

		#endregion

		#region DirectCommand

		private RelayCommand _directcommand;
		public System.Windows.Input.ICommand DirectCommand
		{
			get
			{
				if (_directcommand == null)
				{
					_directcommand = new RelayCommand(ExcuteDirectCommand, CanExcuteDirectCommand);
				}
				return _directcommand;
			}
		}

		private bool CanExcuteDirectCommand(object param)
		{
			return DirectUrl.HasValue();
		}

		private void ExcuteDirectCommand(object param)
		{
			// The direct command has no title to pass, so the live window gets an empty string.
			UrlOpen(DirectUrl, "");
		}

		/// <summary>
		/// An address BbsManager.Create returns null for gets the same unsupported dialog as one of
		/// an unhandled mode. A thread address opens the live window and also the board tab. The
		/// title reaches only the live window.
		/// </summary>
		public void UrlOpen(string url, string title)
		{
			var bbs = BbsManager.Create(url);
			if (bbs != null)
			{
				switch (bbs.ModeType)
				{
					case Bbs.BbsModeType.Niconico:
						showNiconico(url, title);
						// The thread address is turned into its board address before the board tab
						// is looked up, so the tab keyed by the board URL is reused.
						showThread(BbsManager.ThreadToBoardUrl(url));
						break;
					case Bbs.BbsModeType.Board:
						showThread(url);
						break;
					default:
						showDialog("'{0}'\n対象のURLはサポート外です".Fmt(url));
						break;
				}
				// Returning here keeps the fallback dialog below for addresses that Create
				// rejects, so each call shows at most one dialog.
				return;
			}

			showDialog("'{0}'\n対象のURLはサポート外です".Fmt(url));
		}

		private void showNiconico(string url, string title)
		{
			View.ShowNiconico(url, title);
		}

		private void showThread(string url)
		{
			BoardTabPart resulttap = null;

			foreach (var tapitem in TabItems)
			{
				var boardtab = tapitem as BoardTabPart;
				// Url is matched by exact string equality. The loop does not stop at a match, so
				// with several matches the last one wins.
				if (boardtab != null && boardtab.Url == url)
				{
					resulttap = boardtab;
				}
			}

			if (resulttap == null)
			{
				resulttap = new BoardTabPart() { TopViewModel = this };
				TabItems.Add(resulttap);
			}

			// Runs for both a reused tab and a new one. The tab is added but not selected here.
			resulttap.Refresh(url);
		}

		private void showDialog(string message)
		{
			View.ShowDialog(message);
		}
		#endregion

		#region SettingCommand
		private RelayCommand _settingcommand;
		public System.Windows.Input.ICommand SettingCommand
		{
			get
			{
				if (_settingcommand == null)
				{
					_settingcommand = new RelayCommand(ExcuteSettingCommand, CanExcuteSettingCommand);
				}
				return _settingcommand;
			}
		}

		private bool CanExcuteSettingCommand(object param)
		{
			return true;
		}

		private void ExcuteSettingCommand(object param)
		{
			View.ShowSetting();
		}

		#endregion

		#region HintCommand
		private RelayCommand _hintcommand;
		public System.Windows.Input.ICommand HintCommand
		{
			get
			{
				if (_hintcommand == null)
				{
					_hintcommand = new RelayCommand(ExcuteHintCommand, CanExcuteHintCommand);
				}
				return _hintcommand;
			}
		}

		private bool CanExcuteHintCommand(object param)
		{
			return true;
		}

		private void ExcuteHintCommand(object param)
		{
			Hint = GetHint();
		}

		private string GetHint()
		{
			var list = new List<string>();
			list.Add("したらばを使用する時は直接URLを指定してください");
			list.Add("Shift+Enterで書き込みが行えます");
			list.Add("ニコニコ画面を右クリックドラッグでドッキング対象を選択可能");

			// Next returns a non-negative int, so the remainder is 0 to 2 for three tips. A value
			// of 1 picks the second tip, which is shown as (2/3).
			var num = r.Next() % list.Count;

			return "ヒント({0}/{1})：{2}".Fmt(num + 1, list.Count, list[num]);
		}

		#endregion

	}
}
