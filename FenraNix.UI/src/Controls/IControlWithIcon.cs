/*
 * Control contract with a settable icon object.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlWithIcon : IControl
    {
        object Icon { get; set; }
    }
}
