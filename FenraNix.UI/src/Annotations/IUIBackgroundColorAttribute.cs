/*
 * Exposes a background colour and a background colour property name.
 */
namespace FenraNix.UI.Annotations;

public interface IUIBackgroundColorAttribute
{
    string BackgroundColor { get; }
    string BackgroundColorProperty { get; }
}
