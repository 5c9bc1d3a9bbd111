/*
 * Control contract exposing the wrapped platform control as read-only content.
 */
namespace FenraNix.UI.Controls
{
    public interface IWrappedControl : IControl
    {
        // Platform control
        object Content { get; }
    }
}
