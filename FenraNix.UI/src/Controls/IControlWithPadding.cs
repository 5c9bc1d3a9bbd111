/*
 * Control contract with a settable padding thickness.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlWithPadding : IControl
    {
        Thickness Padding { get; set; }
    }
}
