namespace FenraNix.UI.Annotations;

/// <summary>
/// Marks the attributes that style a member (font, colors, background).
/// </summary>
public interface IUIStyleAttribute
{
}
