/*
 * Selection modes for grid controls; OneRecord is 0, so default(GridControlSelectMode) is
 * OneRecord.
 */
namespace FenraNix.UI.Controls.Lists
{
    public enum GridControlSelectMode
    {
        OneRecord,
        ManyRecords,
        OneCell,
        ManyCells,
        CheckBoxes
    }
}
