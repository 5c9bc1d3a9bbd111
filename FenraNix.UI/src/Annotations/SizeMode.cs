namespace FenraNix.UI.Annotations;

/// <summary>
/// How the row or column of a layout cell is sized.
/// </summary>
public enum SizeMode
{
    Auto,
    Content,
    SizeToContent = Content,
    FitToContent = Content,
    AutoSize = Content,
    FitToWithHeader = Content,
    Small = Content,
    Fill,
    Expand = Fill,
    Star = Fill,
    Equal = Fill,
    Minimum,
    Fixed = Minimum,
    Constant = Minimum,
    Absolute = Minimum,
    Exact = Minimum,
    Percent,
    Percentage = Percent,
    Relative = Percent,
    Relativity = Percent,
}
