/*
 * Contract for an object holding a settable proxy control.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlTarget
    {
        IControl Proxy { get; set; }
    }
}
