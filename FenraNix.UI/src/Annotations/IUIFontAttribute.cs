/*
 * Exposes font name, weight, size and a font property name.
 */
namespace FenraNix.UI.Annotations;

public interface IUIFontAttribute
{
    string Font { get; }
    UIFontWeight FontWeight { get; }
    double FontSize { get; }
    string FontProperty { get; }
}
