namespace FenraNix.UI.Components.Styles;

/// <summary>A data source that styles its rows by index.</summary>
public interface IGridRowStyleProvider
{
    IGridRowStyle GetRowStyle(int index);
}
