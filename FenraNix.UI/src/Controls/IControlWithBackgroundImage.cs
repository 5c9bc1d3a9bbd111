/*
 * Contract for controls with a settable platform background image.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlWithBackgroundImage
    {
        // Platform Image
        object BackgroundImage { get; set; }
    }
}
