/*
 * Visual control holding untyped Master and Detail content.
 */
namespace FenraNix.UI.Controls.Panels
{
    public interface IMasterDetailControl : IVisualControl
    {
        object Master { get; set; }
        object Detail { get; set; }
    }
}
