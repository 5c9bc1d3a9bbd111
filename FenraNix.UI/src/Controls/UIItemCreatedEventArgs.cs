/*
 * Event data for a newly created item, carrying only the DataChanges passed in.
 */
using FenraNix.UI.Components;

namespace FenraNix.UI.Controls
{
    public class UIItemCreatedEventArgs : UIEventArgs
    {
        public DataChanges Changes { get; }

        public UIItemCreatedEventArgs(DataChanges changes) => Changes = changes;
    }
}
