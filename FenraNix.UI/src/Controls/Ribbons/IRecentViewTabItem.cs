/*
 * Recent view item that exposes a read-only ContentPanel.
 */
namespace FenraNix.UI.Controls.Ribbons
{
    public interface IRecentViewTabItem : IRecentViewItem
    {
        IRecentViewPanel ContentPanel { get; }
    }
}
