/*
 * Contract for controls with a settable read-only flag.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlWithReadOnly
    {
        bool ReadOnly { get; set; }
    }
}
