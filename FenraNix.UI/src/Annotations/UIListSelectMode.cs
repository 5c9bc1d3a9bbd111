namespace FenraNix.UI.Annotations;

/// <summary>
/// How the rows of a list are selected; the first five values are those of the grid controls' select mode, in order
/// (one record, many records, one cell, many cells, check boxes); Manual lets no selection.
/// </summary>
public enum UIListSelectMode
{
    Single,
    Multi,
    SingleCell,
    MultiCell,
    CheckOnly,
    Manual,
    Default = Single,
    Row = Single,
    SelectRow = Single,
    Multiple = Multi,
    MultiSelect = Multi,
    RowSelectCheckBox = CheckOnly,
    MultiCheckBoxes = CheckOnly,
    None = Manual,
}
