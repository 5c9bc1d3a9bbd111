using System.ComponentModel;
using FenraNix.UI.Components.Styles;

namespace FenraNix.UI.Controls
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IControlWithItems : IControl
    {
        /// <summary>
        /// Get or sets style provider for items.
        /// </summary>
        IItemStateStyleProvider ItemStateStyleProvider { get; set; }
    }
}
