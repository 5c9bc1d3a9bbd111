namespace FenraNix.UI.Controls.Ribbons
{
    /// <summary>
    /// A label of a recent view panel.
    /// </summary>
    public interface IRecentViewLabelItem : IRecentViewItem
    {
    }
}
