namespace FenraNix.UI;

/// <summary>
/// Alignment of a control inside its layout cell.
/// </summary>
public enum UILayoutAlignment
{
    Start,
    Center,
    End,
    Fill,
    Stretch = Fill,
    Left = Start,
    Right = End,
    BottomLeft = Start,
}
