/*
 * Item event data plus DataChanges; the constructor's task argument becomes the inherited Item.
 */
using FenraNix.UI.Components;

namespace FenraNix.UI.Controls
{
    public class UIItemUpdatedEventArgs : UIItemEventArgs
    {
        public DataChanges Changes { get; }

        public UIItemUpdatedEventArgs(object task, DataChanges changes)
            : base(task)
        {
            Changes = changes;
        }
    }
}
