namespace FenraNix.UI.Controls.Widgets
{
    /// <summary>
    /// A progress bar that shows work without a known end.
    /// </summary>
    public interface IMarqueeProgressBarControl : IVisualControl
    {
    }
}
