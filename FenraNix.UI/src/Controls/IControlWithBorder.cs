/*
 * Contract for controls whose border can be shown or hidden.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlWithBorder
    {
        bool ShowBorder { get; set; }
    }
}
