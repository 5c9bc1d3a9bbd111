/*
 * Separate contract for a settable Checked flag, not derived from IRibbonItem.
 */
namespace FenraNix.UI.Controls.Ribbons
{
    public interface IRibbonCheckButtonItem
    {
        bool Checked { get; set; }
    }
}
