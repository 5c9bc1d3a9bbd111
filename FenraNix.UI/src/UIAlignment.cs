namespace FenraNix.UI;

/// <summary>
/// Alignment of a content (a text, an image) inside its control.
/// </summary>
public enum UIAlignment
{
    Default,
    Near,
    Center,
    Far,
    Left = Near,
    Start = Near,
    Right = Far,
    End = Far,
}
