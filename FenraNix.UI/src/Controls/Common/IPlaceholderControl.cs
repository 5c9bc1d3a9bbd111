/*
 * Control contract carrying only an arbitrary Tag object.
 */
namespace FenraNix.UI.Controls.Common
{
    public interface IPlaceholderControl : IControl
    {
        object Tag { get; set; }
    }
}
