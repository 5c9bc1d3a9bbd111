namespace FenraNix.UI.Controls.Ribbons
{
    /// <summary>
    /// A separator of a recent view panel.
    /// </summary>
    public interface IRecentViewItemSeparator : IRecentViewItemBase
    {
    }
}
