/*
 * Base control contract exposing a visual controller, plus two controller extensions. One reports
 * focus and lets the control be selected; the other holds alignment, padding, margin and size
 * limits.
 */
namespace FenraNix.UI.Controls
{
    public interface IControl
    {
        IControlVisualController VisualController { get; }
    }

    public interface IControlFocusController : IControlVisualController
    {
        bool IsFocused { get; }

        void Select();
    }

    public interface IControlLayoutController : IControlVisualController
    {
        ControlLayoutAlignment Alignment { get; set; }
        Thickness Padding { get; set; }
        Thickness Margin { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        double MinWidth { get; set; }
        double MinHeight { get; set; }
        double MaxWidth { get; set; }
        double MaxHeight { get; set; }
    }
}
