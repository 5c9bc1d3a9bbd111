namespace FenraNix.UI;

/// <summary>
/// The older name of <see cref="UIAlignment"/> (same values), kept for the obsolete members that convert to it.
/// </summary>
public enum TextAlignment
{
    Default = UIAlignment.Default,
    Start = UIAlignment.Near,
    Left = UIAlignment.Near,
    Center = UIAlignment.Center,
    End = UIAlignment.Far,
    Right = UIAlignment.Far,
}
