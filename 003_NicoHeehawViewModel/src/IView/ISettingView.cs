/*
 * Declares the single view call the settings view model needs: Close.
 */
namespace NicoHeehaw.ViewModel.IView
{
    public interface ISettingView
    {
        /// <summary>
        /// ウィンドウを閉じる
        /// </summary>
        void Close();
    }
}
