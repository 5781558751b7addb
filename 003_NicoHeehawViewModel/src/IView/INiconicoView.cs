/*
 * Declares one view call that starts flowing the given text.
 */
using NicoHeehaw.Framework.Utility;

namespace NicoHeehaw.ViewModel.IView
{
    public interface INiconicoView
    {
        void StartFlowText(string text);
    }
}
