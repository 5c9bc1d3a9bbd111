/*
 * Row definition holding a settable GridLength Height.
 */
namespace FenraNix.UI.Controls.Layouts
{
    public interface IGridLayoutRowDefinition
    {
        GridLength Height { get; set; }
    }
}
