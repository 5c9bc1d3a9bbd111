namespace FenraNix.UI.Controls.Ribbons
{
    /// <summary>
    /// A button of a recent view panel.
    /// </summary>
    public interface IRecentViewButtonItem : IRecentViewItem
    {
    }
}
