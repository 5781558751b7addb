/*
 * Declares the calls a main window offers: niconico display, settings, dialogs.
 */
using NicoHeehaw.Framework.Utility;

namespace NicoHeehaw.ViewModel.IView
{
    public interface IMainView
    {
        void ShowNiconico(string url, string title);
        void ShowSetting();
        void ShowDialog(string message);
    }
}
