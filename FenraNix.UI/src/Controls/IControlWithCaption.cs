/*
 * Control contract with a settable caption string.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlWithCaption : IControl
    {
        string Caption { get; set; }
    }
}
