/*
 * Single CleanupLayout call, hidden from editor member lists by EditorBrowsable(Never).
 */
using System.ComponentModel;

namespace FenraNix.UI.Controls.Lists
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IGridControlWithCleanupLayout
    {
        void CleanupLayout();
    }
}
