/*
 * Captioned backstage item with untyped Tag and Image.
 */
namespace FenraNix.UI.Controls.Ribbons
{
    public interface IBackstageViewItem : IBackstageViewItemBase
    {
        string Caption { get; set; }
        object Tag { get; set; }
        object Image { get; set; }
    }
}
