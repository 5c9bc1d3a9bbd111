/*
 * Color names as string constants. Each constant's text equals its own name: first the plain
 * colors, then the theme roles from Primary to Info.
 */
namespace FenraNix.UI;

/// <summary>
/// The names of the theme colors (<see cref="UIColors"/>), for expressions and attributes that name a color.
/// </summary>
public static class UIColorNames
{
    public const string White = "White";
    public const string Light = "Light";
    public const string Gray = "Gray";
    public const string Dark = "Dark";
    public const string Black = "Black";
    public const string Blue = "Blue";
    public const string Indigo = "Indigo";
    public const string Purple = "Purple";
    public const string Pink = "Pink";
    public const string Red = "Red";
    public const string Orange = "Orange";
    public const string Yellow = "Yellow";
    public const string Green = "Green";
    public const string Teal = "Teal";
    public const string Cyan = "Cyan";
    /// <summary>
    /// The theme roles, as distinct from the fixed colors above.
    /// </summary>
    public const string Primary = "Primary";
    public const string Secondary = "Secondary";
    public const string Success = "Success";
    public const string Danger = "Danger";
    public const string Warning = "Warning";
    public const string Info = "Info";
}
