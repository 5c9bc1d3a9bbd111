/*
 * Progress bar with a double Value; no range members are declared here.
 */
namespace FenraNix.UI.Controls.Widgets
{
    public interface IProgressBarControl : IVisualControl
    {
        double Value { get; set; }
    }
}
