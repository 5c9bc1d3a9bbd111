/*
 * Column definition holding a settable GridLength Width.
 */
namespace FenraNix.UI.Controls.Layouts
{
    public interface IGridLayoutColumnDefinition
    {
        GridLength Width { get; set; }
    }
}
