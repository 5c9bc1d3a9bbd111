/*
 * Control contract, hidden from editor listings, converting an old layout state object into the
 * new form.
 */
using System.ComponentModel;

namespace FenraNix.UI.Controls
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IControlWithOldLayoutStateConverter : IControl
    {
        object ConvertToNewLayoutState(object layoutState);
    }
}
