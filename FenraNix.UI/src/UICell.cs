/*
 * Holds what one grid cell shows for a row and column: value, caption, link, icons, font, colors
 * and alignment, all settable after construction.
 */
using System.ComponentModel;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI;

[EditorBrowsable(EditorBrowsableState.Never)]
public class UICell
{
    private string? _caption;

    public UIRow Row { get; }

    public object? Component { get; internal set; }

    internal IColumnDescriptor Column { get; }

    public UICell(UIRow row, IColumnDescriptor column)
    {
        Row = row;
        Column = column;
        
        // An indexer column binds the cell to the row's index; every other column binds to the
        // row's item.
        Component = column is IndexerColumnDescriptor ? row.Index : row.Item;
    }


    internal bool HasCaption { get; set; }

    public object? Value { get; set; }
    public string? DisplayFormat { get; set; }
    public string? Caption
    {
        get => _caption;
        set
        {
            _caption = value;
            // Set even when the caption is set to null, so an explicitly cleared caption is told
            // apart from one never set.
            HasCaption = true;
        }
    }
    public object? Link { get; set; }

    public object? Icon { get; set; }
    public object? Image { get; set; }

    public UIFont Font { get; set; }
    public UIColor Color { get; set; }
    public UIColor BackgroundColor { get; set; }

    public UIAlignment? Alignment { get; set; }
    public UIAlignment? VerticalAlignment { get; set; }

    internal UITextViewType TextViewType { get; set; }
}
