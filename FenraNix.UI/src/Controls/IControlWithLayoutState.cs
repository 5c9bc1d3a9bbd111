/*
 * Control contract whose layout is read and written as one object.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlWithLayoutState : IControl
    {
        object Layout { get; set; }
    }
}
