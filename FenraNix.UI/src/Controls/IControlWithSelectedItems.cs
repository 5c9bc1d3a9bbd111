using System;
using System.Collections;

namespace FenraNix.UI.Controls
{
    public interface IControlWithSelectedItems : IControlWithItems
    {
        /// <summary>
        /// Gets or sets a focused item.e
        /// </summary>
        IList SelectedItems { get; set; }

        /// <summary>
        /// Occurs when focused item has been changed.
        /// </summary>
        event EventHandler SelectedItemsChanged;
    }
}
