using System;

namespace FenraNix.UI.Controls
{
    public interface IControlWithFocusedItem : IControlWithItems
    {
        /// <summary>
        /// Gets or sets a focused item.e
        /// </summary>
        object FocusedItem { get; set; }

        /// <summary>
        /// Occurs when focused item has been changed.
        /// </summary>
        event EventHandler FocusedItemChanged;
    }
}
