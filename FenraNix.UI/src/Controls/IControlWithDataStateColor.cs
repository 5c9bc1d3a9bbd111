/*
 * Control contract with a settable colour for its data state.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlWithDataStateColor : IControl
    {
        UIColor DataStateColor { get; set; }
    }
}
