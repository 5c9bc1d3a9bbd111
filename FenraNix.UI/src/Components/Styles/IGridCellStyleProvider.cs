namespace FenraNix.UI.Components.Styles;

/// <summary>A data source that styles its cells by row index and column name.</summary>
public interface IGridCellStyleProvider
{
    IGridCellStyle GetCellStyle(int index, string columnName);
}
