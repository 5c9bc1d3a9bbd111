/*
 * Exposes a colour and a colour property name as strings.
 */
namespace FenraNix.UI.Annotations;

public interface IUIColorAttribute
{
    string Color { get; }
    string ColorProperty { get; }
}
