/*
 * Link exposing its IRibbonItem read-only.
 */
namespace FenraNix.UI.Controls.Ribbons
{
    public interface IRibbonItemLink
    {
        IRibbonItem Item { get; }
    }
}
