namespace FenraNix.UI.Controls
{
    /// <summary>
    /// A control that is shown on the screen (it has a visual controller for layout, focus and visibility).
    /// </summary>
    public interface IVisualControl : IControl
    {
    }
}
