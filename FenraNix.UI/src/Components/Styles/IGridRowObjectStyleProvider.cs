namespace FenraNix.UI.Components.Styles;

/// <summary>An item that styles the row showing it.</summary>
public interface IGridRowObjectStyleProvider
{
    IGridRowStyle GetRowStyle();
}
