/*
 * Backs the settings dialog. It works on Tmp, a deep clone of SettingManager.NicoHeehaw taken at
 * construction, so edits stay off the live settings until OK. OK copies a fixed set of fields from
 * Tmp into the live settings, calls SettingManager.OnSettingUpdate so subscribers such as
 * ChTabPart can re-read values, and closes the view. Cancel only closes the view, dropping the
 * edits. The filter-default command resets the 2ch filter on Tmp alone.
 */
using System;
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using System.Windows.Input;

namespace NicoHeehaw.ViewModel
{
    public class SettingViewModel : NicoHeehaw.Framework.ViewModel
    {
        /// <summary>
        /// Only used to close the dialog from the OK and Cancel commands.
        /// </summary>
        private IView.ISettingView View { get; set; }

        public SettingViewModel(IView.ISettingView view)
        {
            View = view;
            Tmp = SettingManager.NicoHeehaw.DeepClone();
        }

        private NicoHeehaw.Framework.Manager.Setting.NicoHeehaw _tmp;
        public NicoHeehaw.Framework.Manager.Setting.NicoHeehaw Tmp
        {
            get
            {
                return _tmp;
            }
            set
            {
                if (_tmp == value)
                    return;
                _tmp = value;
                OnPropertyChanged("Tmp");
            }
        }
          
        /// <summary>
        /// Backing delegate for Loaded; OnLoaded forwards its sender and args to every subscriber
        /// and does nothing when there are none.
        /// </summary>
        EventHandler _loaded;
        public event EventHandler Loaded
        {
            add
            {
                _loaded += value;
            }
            remove
            {
                _loaded -= value;
            }
        }

        public void OnLoaded(object sender, EventArgs e)
        {
            if (_loaded != null)
                _loaded(sender, e);
        }

        ICommand _cancelcommand;
        public ICommand CancelCommand
        {
            get
            {
                // Created on first read and cached, so every read returns the same command
                // instance.
                if (_cancelcommand == null)
                    _cancelcommand = new RelayCommand(ExcuteCancelCommand, CanExcuteCancelCommand);
                return _cancelcommand;
            }
        }

        private bool CanExcuteCancelCommand(object param)
        {
            return true;
        }

        private void ExcuteCancelCommand(object param)
        {
            // Closes without copying anything, so the live settings stay as they were.
            View.Close();
        }


        ICommand _okcommand;
        public ICommand OKCommand
        {
            get
            {
                if (_okcommand == null)
                    _okcommand = new RelayCommand(ExcuteOKCommand, CanExcuteOKCommand);
                return _okcommand;
            }
        }

        private bool CanExcuteOKCommand(object param)
        {
            return true;
        }

        private void ExcuteOKCommand(object param)
        {
            // Only the fields copied in this method reach the live settings; any other field
            // edited on Tmp is dropped when the dialog closes.
            SettingManager.NicoHeehaw.ProxyHost = Tmp.ProxyHost;
            SettingManager.NicoHeehaw.ProxyPort = Tmp.ProxyPort;

            SettingManager.NicoHeehaw.LiveReloadTime = Tmp.LiveReloadTime;
            SettingManager.NicoHeehaw.LiveMinThreadTime = Tmp.LiveMinThreadTime;
            SettingManager.NicoHeehaw.LiveMaxThreadTime = Tmp.LiveMaxThreadTime;
            SettingManager.NicoHeehaw.AdThreadIgnore = Tmp.AdThreadIgnore;
            SettingManager.NicoHeehaw.RuijiIdou = Tmp.RuijiIdou;
            SettingManager.NicoHeehaw.IkioiIdou = Tmp.IkioiIdou;
            SettingManager.NicoHeehaw.LiveThreadMax = Tmp.LiveThreadMax;

            SettingManager.NicoHeehaw.ImageTime = Tmp.ImageTime;
            SettingManager.NicoHeehaw.ImageEnable = Tmp.ImageEnable;
            SettingManager.NicoHeehaw.ImageCacheTime = Tmp.ImageCacheTime;

            // Copying ChFilter here is what lets ChTabPart pick up the new filter in its
            // SettingUpdate handler.
            SettingManager.NicoHeehaw.Main.ChFilter = Tmp.Main.ChFilter;

            SettingManager.NicoHeehaw.Niconico.TitleFmt = Tmp.Niconico.TitleFmt;
            SettingManager.NicoHeehaw.Niconico.Overflow_Mojisuu = Tmp.Niconico.Overflow_Mojisuu;
            SettingManager.NicoHeehaw.Niconico.Overflow_MojiTime = Tmp.Niconico.Overflow_MojiTime;
            SettingManager.NicoHeehaw.Niconico.Overflow_AAEnable = Tmp.Niconico.Overflow_AAEnable;
            SettingManager.NicoHeehaw.Niconico.Overflow_FontFamily = Tmp.Niconico.Overflow_FontFamily;
            SettingManager.NicoHeehaw.Niconico.Overflow_FontSize = Tmp.Niconico.Overflow_FontSize;
            SettingManager.NicoHeehaw.Niconico.Overflow_FontBold = Tmp.Niconico.Overflow_FontBold;
            SettingManager.NicoHeehaw.Niconico.List_MojiTime = Tmp.Niconico.List_MojiTime;
            SettingManager.NicoHeehaw.Niconico.List_FontFamily = Tmp.Niconico.List_FontFamily;
            SettingManager.NicoHeehaw.Niconico.List_FontSize = Tmp.Niconico.List_FontSize;
            SettingManager.NicoHeehaw.Niconico.List_FontBold = Tmp.Niconico.List_FontBold;

            // Called after every copy so listeners read the new values, and before Close.
            SettingManager.OnSettingUpdate(null, null);
            View.Close();
        }

        ICommand _main_filterdefcommand;
        public ICommand Main_FilterDefCommand
        {
            get
            {
                if (_main_filterdefcommand == null)
                    _main_filterdefcommand = new RelayCommand(ExcuteMain_FilterDefCommand, CanExcuteMain_FilterDefCommand);
                return _main_filterdefcommand;
            }
        }

        private bool CanExcuteMain_FilterDefCommand(object param)
        {
            // Example: right after a reset both sides are equal, so this returns false.
            return Tmp.Main.ChFilter != SettingManager.NicoHeehaw.Main.ChFilterDefault;
        }

        private void ExcuteMain_FilterDefCommand(object param)
        {
            // Changes Tmp only; the default reaches the live settings when OK copies
            // Main.ChFilter.
            Tmp.Main.ChFilter = SettingManager.NicoHeehaw.Main.ChFilterDefault;
        }

    }
}
