namespace FenraNix.UI.Controls.Ribbons
{
    /// <summary>
    /// An item of a backstage view (tab, button or separator).
    /// </summary>
    public interface IBackstageViewItemBase
    {
    }
}
