namespace FenraNix.UI.Controls.Ribbons
{
    /// <summary>
    /// A separator of a backstage view.
    /// </summary>
    public interface IBackstageViewItemSeparator : IBackstageViewItemBase
    {
    }
}
