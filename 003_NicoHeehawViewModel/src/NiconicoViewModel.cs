/*
 * Backs the live window. The constructor stores the INiconicoView and takes a deep copy of the
 * live-window settings, so CloneSetting is a separate object from the one in SettingManager. Each
 * property raises a change notification only when its value differs, and a change of
 * IsKakikomiShow resizes and shows or hides the posting bar. View events come in through the On
 * methods, which pass them to whoever subscribed to the matching public event.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Security.Policy;
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.Framework.Manager.Setting;
using NicoHeehaw.ViewModel;
using NicoHeehaw.ViewModel.IView;

namespace NicoHeehaw.ViewModel
{
	/// <summary>
	/// Live window state: geometry, titles, the posting bar (the Kakikomi fields) and four
	/// view-mode flags, plus the events the view forwards.
	/// </summary>
	public class NiconicoViewModel : NicoHeehaw.Framework.ViewModel
	{
		private INiconicoView View
		{
			get; set;
		}

		public NiconicoViewModel(INiconicoView view)
		{
			View = view;
			// DeepClone gives this window its own settings object. Replacing CloneSetting later
			// raises CloneSetting, but edits made inside that object raise nothing in this class.
			CloneSetting = SettingManager.NicoHeehaw.Niconico.DeepClone();
			// Subscribed in the constructor, so the bar stays in step from the first change of
			// IsKakikomiShow onward.
			PropertyChanged += NiconicoViewModel_PropertyChanged;
		}

		private void NiconicoViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsKakikomiShow")
			{
				// Height 30 goes with Visible and height 0 with Collapsed, so height and
				// visibility always change together.
				if (IsKakikomiShow)
				{
					KakikomiHeight = 30;
					KakikomiVisibility = System.Windows.Visibility.Visible;
				}
				else
				{
					KakikomiHeight = 0;
					KakikomiVisibility = System.Windows.Visibility.Collapsed;
				}
			}
		}

		private double _top = 0;
		private double _left = 0;
		private double _width = 0;
		private double _height = 0;
		private NicoHeehaw.Framework.Manager.Setting.Niconico _clonesetting;
		private string _title;
		private string _subtitle;
		/// <summary>
		/// Starts false, but the handler runs only on a change. Until the first toggle,
		/// KakikomiVisibility holds the enum default Visible and KakikomiHeight holds 0.
		/// </summary>
		private bool _iskakikomishow = false;
		private Visibility _kakikomivisibility;
		private double _kakikomiheight;
		private string _kakikomimail;
		private string _kakikominame;
		/// <summary>
		/// The four view-mode flags are independent booleans, and nothing in this class clears the
		/// others when one is set.
		/// </summary>
		private bool _isviewflow;
		private bool _isviewonelist;
		private bool _isviewlist;
		private bool _isviewnone;

		public double Top
		{
			get { return _top; }
			set
			{
				// The comparison uses ==, and NaN never equals itself, so setting NaN raises Top
				// again on every assignment. The same holds for Left, Width, Height and
				// KakikomiHeight.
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

		public NicoHeehaw.Framework.Manager.Setting.Niconico CloneSetting
		{
			get { return _clonesetting; }
			set
			{
				if (_clonesetting == value) { return; }
				_clonesetting = value;
				OnPropertyChanged("CloneSetting");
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

		public string SubTitle
		{
			get { return _subtitle; }
			set
			{
				if (_subtitle == value) { return; }
				_subtitle = value;
				OnPropertyChanged("SubTitle");
			}
		}

		public bool IsKakikomiShow
		{
			get { return _iskakikomishow; }
			set
			{
				// Setting the same value returns before OnPropertyChanged, so the bar handler does
				// not run and height and visibility stay as they are.
				if (_iskakikomishow == value) { return; }
				_iskakikomishow = value;
				OnPropertyChanged("IsKakikomiShow");
			}
		}

		public Visibility KakikomiVisibility
		{
			get { return _kakikomivisibility; }
			set
			{
				if (_kakikomivisibility == value) { return; }
				_kakikomivisibility = value;
				OnPropertyChanged("KakikomiVisibility");
			}
		}

		public double KakikomiHeight
		{
			get { return _kakikomiheight; }
			set
			{
				if (_kakikomiheight == value) { return; }
				_kakikomiheight = value;
				OnPropertyChanged("KakikomiHeight");
			}
		}

		public string KakikomiMail
		{
			get { return _kakikomimail; }
			set
			{
				if (_kakikomimail == value) { return; }
				_kakikomimail = value;
				OnPropertyChanged("KakikomiMail");
			}
		}

		public string KakikomiName
		{
			get { return _kakikominame; }
			set
			{
				if (_kakikominame == value) { return; }
				_kakikominame = value;
				OnPropertyChanged("KakikomiName");
			}
		}

		public bool IsViewFlow
		{
			get { return _isviewflow; }
			set
			{
				if (_isviewflow == value) { return; }
				_isviewflow = value;
				OnPropertyChanged("IsViewFlow");
			}
		}

		public bool IsViewOneList
		{
			get { return _isviewonelist; }
			set
			{
				if (_isviewonelist == value) { return; }
				_isviewonelist = value;
				OnPropertyChanged("IsViewOneList");
			}
		}

		public bool IsViewList
		{
			get { return _isviewlist; }
			set
			{
				if (_isviewlist == value) { return; }
				_isviewlist = value;
				OnPropertyChanged("IsViewList");
			}
		}

		public bool IsViewNone
		{
			get { return _isviewnone; }
			set
			{
				if (_isviewnone == value) { return; }
				_isviewnone = value;
				OnPropertyChanged("IsViewNone");
			}
		}

		#region Event

		public event EventHandler Loaded
		{
			add { _loaded += value; }
			remove { _loaded -= value; }
		}

		/// <summary>
		/// An empty delegate keeps each private event non-null, so every On method can invoke it
		/// without a check. The public events only forward add and remove to these fields.
		/// </summary>
		private event EventHandler _loaded = delegate { };

		public void OnLoaded(object sender, EventArgs e)
		{
			// Handlers run synchronously on the caller's thread in subscription order. An
			// exception from one handler stops those after it and reaches the view's caller.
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

		public event EventHandler SizeChanged
		{
			add { _sizechanged += value; }
			remove { _sizechanged -= value; }
		}

		private event EventHandler _sizechanged = delegate { };

		public void OnSizeChanged(object sender, EventArgs e)
		{
			// Width and Height are not updated here, and only subscribers to SizeChanged see the
			// call.
			_sizechanged(sender, e);
		}

		public event EventHandler MouseDown
		{
			add { _mousedown += value; }
			remove { _mousedown -= value; }
		}

		private event EventHandler _mousedown = delegate { };

		public void OnMouseDown(object sender, EventArgs e)
		{
			// Mouse events pass the sender and arguments through unchanged, typed as plain
			// EventArgs.
			_mousedown(sender, e);
		}

		public event EventHandler MouseUp
		{
			add { _mouseup += value; }
			remove { _mouseup -= value; }
		}

		private event EventHandler _mouseup = delegate { };

		public void OnMouseUp(object sender, EventArgs e)
		{
			_mouseup(sender, e);
		}


		public event EventHandler MouseMove
		{
			add { _mousemove += value; }
			remove { _mousemove -= value; }
		}

		private event EventHandler _mousemove = delegate { };

		public void OnMouseMove(object sender, EventArgs e)
		{
			_mousemove(sender, e);
		}


		public event EventHandler MouseDoubleClick
		{
			add { _mousedoubleclick += value; }
			remove { _mousedoubleclick -= value; }
		}

		private event EventHandler _mousedoubleclick = delegate { };

		public void OnMouseDoubleClick(object sender, EventArgs e)
		{
			_mousedoubleclick(sender, e);
		}


		#endregion
	}
}
