/*
 * Content control with a ShowBorder switch.
 */
namespace FenraNix.UI.Controls.Panels
{
    public interface IFrameControl : IContentControl
    {
        bool ShowBorder { get; set; }
    }
}
