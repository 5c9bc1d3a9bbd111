/*
 * Visual control contract holding one settable content object.
 */
namespace FenraNix.UI.Controls
{
    public interface IContentControl : IVisualControl
    {
        object Content { get; set; }
    }
}
