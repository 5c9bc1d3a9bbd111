/*
 * Event data carrying the single item that an event concerns.
 */
namespace FenraNix.UI.Controls
{
    public class UIItemEventArgs : UIEventArgs
    {
        public object Item { get; }

        public UIItemEventArgs(object item) { Item = item; }
    }
}
