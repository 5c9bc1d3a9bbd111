/*
 * Control contract, hidden from editor listings, with a settable section controller from the
 * runtime namespace.
 */
using System.ComponentModel;
using FenraNix.UI.Runtime;

namespace FenraNix.UI.Controls
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IControlWithSectionController : IControl
    {
        ISectionController SectionController { get; set; }
    }
}
