/*
 * Visual separator contract whose only setting is a caption.
 */
namespace FenraNix.UI.Controls.Common
{
    public interface ISeparatorControl : IVisualControl
    {
        string Caption { get; set; }
    }
}
