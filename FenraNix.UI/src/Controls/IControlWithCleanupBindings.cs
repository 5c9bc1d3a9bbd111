/*
 * Control contract with a CleanupBindings call, hidden from editor listings.
 */
using System.ComponentModel;

namespace FenraNix.UI.Controls
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IControlWithCleanupBindings : IControl
    {
        void CleanupBindings();
    }
}
