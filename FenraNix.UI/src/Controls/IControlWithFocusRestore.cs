/*
 * Internal contract for capturing a focus state and restoring it later.
 */
namespace FenraNix.UI.Controls
{
    internal interface IControlWithFocusRestore
    {
        IViewFocusState GetFocusState();
        void RestoreFocusState(IViewFocusState focusState);
    }
}
