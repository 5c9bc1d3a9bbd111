namespace FenraNix.UI.Components.Styles;

/// <summary>An item that styles its cells by column name.</summary>
public interface IGridCellObjectStyleProvider
{
    IGridCellStyle GetCellStyle(string columnName);
}
