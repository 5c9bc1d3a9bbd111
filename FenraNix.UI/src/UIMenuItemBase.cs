/*
 * Holds the properties shared by menus and menu items. The constructors are internal, so types
 * outside this assembly cannot derive from it.
 */
namespace FenraNix.UI;

public abstract class UIMenuItemBase
{
    public object? Icon { get; set; }
    public string? Caption { get; set; }
    /// <summary>
    /// Stays at the default UIColor value unless the three-argument constructor or the setter
    /// assigns it.
    /// </summary>
    public UIColor Color { get; set; }
    public bool BeginGroup { get; set; }

    internal UIMenuItemBase()
    {
    }
    internal UIMenuItemBase(string? caption) => Caption = caption;
    internal UIMenuItemBase(object? icon, string? caption) => (Icon, Caption) = (icon, caption);
    internal UIMenuItemBase(object? icon, string? caption, UIColor color) => (Icon, Caption, Color) = (icon, caption, color);
}
