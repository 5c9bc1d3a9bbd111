namespace FenraNix.UI;

/// <summary>
/// A layout alignment, optionally expanding (flag 4) into the free space.
/// </summary>
public enum UILayoutAlignmentOption
{
    Start = UILayoutAlignment.Start,
    Center = UILayoutAlignment.Center,
    End = UILayoutAlignment.End,
    Fill = UILayoutAlignment.Fill,
    StartAndExpand = Start + 4,
    CenterAndExpand = Center + 4,
    EndAndExpand = End + 4,
    FillAndExpand = Fill + 4,
}
