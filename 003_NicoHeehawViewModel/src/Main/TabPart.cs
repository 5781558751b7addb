/*
 * Base view model for one tab of the main window. It holds bindable tab state, removes itself from
 * its owner's tab list when closed, and turns each change of Selected into a Select or UnSelect
 * call. Refresh, Select and UnSelect throw in this class, so a subclass that is selected,
 * unselected or refreshed needs its own versions of them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Threading;
using Bbs;
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using System.Runtime.Serialization;
using System.Windows.Input;

namespace NicoHeehaw.ViewModel.Main
{
	[DataContract]
	public class TabPart : NicoHeehaw.Framework.ViewModel
	{
		private MainViewModel _topviewmodel;
		public MainViewModel TopViewModel
		{
			get { return _topviewmodel; }
			set
			{
				if (_topviewmodel == value) { return; }
				_topviewmodel = value;
				OnPropertyChanged("TopViewModel");
			}
		}

		private string _title;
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

		private bool _enabled = true;
		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) { return; }
				_enabled = value;
				OnPropertyChanged("Enabled");
			}
		}

		private bool _selected = false;
		public bool Selected
		{
			get { return _selected; }
			set
			{
				if (_selected == value) { return; }
				_selected = value;
				OnPropertyChanged("Selected");
			}
		}

		private object _itemsource;
		public object ItemSource
		{
			get { return _itemsource; }
			set
			{
				if (_itemsource == value) { return; }
				_itemsource = value;
				OnPropertyChanged("ItemSource");
			}
		}

		private Brush _forecolor;
		public Brush ForeColor
		{
			get { return _forecolor; }
			set
			{
				if (_forecolor == value) { return; }
				_forecolor = value;
				OnPropertyChanged("ForeColor");
			}
		}

		private Visibility _closevisible;
		public Visibility CloseVisible
		{
			get { return _closevisible; }
			set
			{
				if (_closevisible == value) { return; }
				_closevisible = value;
				OnPropertyChanged("CloseVisible");
			}
		}

		public TabPart() :base()
		{
			// Every property change reaches this handler, but only Selected acts. Selected is read
			// inside the ThreadPool callback, so the value seen is the one at callback time, not
			// the one carried by the event.
			PropertyChanged += (s, e) =>
			{
				this.ThreadPool(_ =>
				{
					if (e.PropertyName == "Selected")
					{
						if (Selected)
						{
							Select();
						}
						else
						{
							UnSelect();
						}
					}
				});
			};
		}

		public virtual void Refresh(string url)
		{
			throw new Exception();
		}

		public virtual void Refresh()
		{
			throw new Exception();
		}

		public virtual void Select()
		{
			throw new Exception();
		}

		public virtual void UnSelect()
		{
			throw new Exception();
		}

		#region CloseCommand
		private RelayCommand _closecommand;
		public System.Windows.Input.ICommand CloseCommand
		{
			get
			{
				if (_closecommand == null)
				{
					_closecommand = new RelayCommand(ExcuteCloseCommand, CanExcuteCloseCommand);
				}
				return _closecommand;
			}
		}

		protected virtual bool CanExcuteCloseCommand(object param)
		{
			return true;
		}

		protected virtual void ExcuteCloseCommand(object param)
		{
			// Needs TopViewModel to be set, and MainViewModel sets it on every tab it creates.
			// Removing a tab that is not in the list does nothing.
			TopViewModel.TabItems.Remove(this);
		}

		#endregion

		protected List<T> DefaultSort<T>(List<T> items) where T : IBbsItem
		{
			// OrderBy is stable, so items whose Url is in the history come first and each group
			// keeps its order. For example, [a, b*, c, d*], with the starred items in history,
			// gives [b, d, a, c]. A new list is returned.
			return items.OrderBy(x => SettingManager.History.Contains(x.Url) ? 0 : 1).ToList();
		}
	}
}
