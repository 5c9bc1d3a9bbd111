/*
 * Base settings for collection controls that take the full view. They hold the focused-item
 * member, the filter view property, the details view member, and internal menu and refresh
 * options.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.ViewModels;

namespace FenraNix.UI.Design.Controls
{
    public abstract class CollectionControlSettings : UIControlSettings
    {
        /// <summary>
        /// FocusedItemMember and FocusedRowMember read and write this one value.
        /// </summary>
        public IPropertyDescriptor FocusedItemMember { get; set; }
        /// <summary>Older name of <see cref="FocusedItemMember"/>.</summary>
        public IPropertyDescriptor FocusedRowMember { get => FocusedItemMember; set => FocusedItemMember = value; }
        public IPropertyDescriptor FilterViewProperty { get; set; }

        public string DetailsViewMember { get; set; }

        internal UIContextMenuModel ItemMenu { get; set; }
        internal bool RefreshWhenFocusedItemChanges { get; set; }

        protected internal override bool IsFullViewControl() => true;
    }
}
