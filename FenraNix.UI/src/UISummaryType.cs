namespace FenraNix.UI;

/// <summary>
/// The summary of a list column.
/// </summary>
public enum UISummaryType
{
    None,
    Sum,
    Min,
    Max,
    Count,
    Average,
}
