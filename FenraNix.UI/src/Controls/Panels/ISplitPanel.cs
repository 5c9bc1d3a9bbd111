/*
 * Split panel exposing its untyped Container and a double MinimumSize.
 */
namespace FenraNix.UI.Controls.Panels
{
    public interface ISplitPanel
    {
        object Container { get; }
        double MinimumSize { get; set; }
    }
}
