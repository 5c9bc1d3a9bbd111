namespace FenraNix.UI.Annotations;

/// <summary>
/// How the row or column of a layout cell is sized.
/// </summary>
public enum SizeMode
{
    Auto,
    Content,
    SizeToContent,
    FitToContent,
    Fill,
    Minimum,
    Percent,
}
