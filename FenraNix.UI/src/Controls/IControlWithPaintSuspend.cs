/*
 * Internal contract for suspending painting and resuming it, optionally repainting.
 */
namespace FenraNix.UI.Controls
{
    internal interface IControlWithPaintSuspend
    {
        void SuspendPaint();
        void ResumePaint(bool paint);
    }
}
