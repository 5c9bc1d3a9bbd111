/*
 * Captioned content control with a ShowBorder switch.
 */
namespace FenraNix.UI.Controls.Panels
{
    public interface IGroupPanelControl : IContentControl, IControlWithCaption
    {
        bool ShowBorder { get; set; }
    }
}
