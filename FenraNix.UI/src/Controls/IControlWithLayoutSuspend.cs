/*
 * Internal contract for suspending layout and resuming it, optionally performing layout.
 */
namespace FenraNix.UI.Controls
{
    internal interface IControlWithLayoutSuspend
    {
        void SuspendLayout();
        void ResumeLayout(bool performLayout);
    }
}
