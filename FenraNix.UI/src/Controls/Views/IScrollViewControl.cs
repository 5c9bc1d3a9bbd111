/*
 * Defines a scroll view contract adding settable auto-scroll minimum width and height.
 */
namespace FenraNix.UI.Controls.Views
{
    public interface IScrollViewControl : IContentControl, IVisualControl
    {
        double AutoScrollMinWidth { get; set; }
        double AutoScrollMinHeight { get; set; }
    }
}
