/*
 * Control showing an untyped Source, with its own ReadOnly flag.
 */
namespace FenraNix.UI.Controls.Views
{
    public interface IDynamicViewControl : IControl
    {
        object Source { get; set; }
        bool ReadOnly { get; set; }
    }
}
