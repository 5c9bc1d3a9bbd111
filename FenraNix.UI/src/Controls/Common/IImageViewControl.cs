/*
 * Image view contract: a platform image object plus its preferred width and height.
 */
namespace FenraNix.UI.Controls.Common
{
    public interface IImageViewControl : IVisualControl
    {
        double PreferredWidth { get; set; }
        double PreferredHeight { get; set; }

        // Platform object
        object Image { get; set; }
    }
}
