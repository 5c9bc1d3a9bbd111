namespace FenraNix.UI.Controls.Ribbons
{
    /// <summary>
    /// An item of a recent view panel.
    /// </summary>
    public interface IRecentViewItemBase
    {
    }
}
