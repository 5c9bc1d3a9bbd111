/*
 * Configures a navigation bar. It names the item members for group, icon, text and link, and an
 * optional group source with its id, icon and display members. It also holds a find toggle, the
 * property holding the active item, and a command run on an item. The constructors fill only the
 * grouping members, so every other member must be set as a named argument.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.Design;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UINavBarAttribute : UIDataTypeAttribute
    {
        #region Properties

        // Navigation Panel
        // Properties

        public string ItemGroupMember { get; set; }
        public string ItemIconMember { get; set; }
        public string ItemDisplayMember { get; set; }
        public string ItemLinkMember { get; set; }

        /// <summary>
        /// The RelatedProperty annotation marks this string as the name of a one-way related
        /// property whose type comes from a data source.
        /// </summary>
        [RelatedProperty(RelatedPropertyTypeSource.DataSource, IsOneWay = true)]
        public string GroupSourceProperty { get; set; }
        public string GroupIdMember { get; set; }
        public string GroupIconMember { get; set; }
        public string GroupDisplayMember { get; set; }

        // Search
        [DefaultValue(true)]
        public bool ShowFind { get; set; } = true;

        // Commands

        [RelatedProperty(RelatedPropertyTypeSource.RootPropertyItem)]
        public string ActiveItemProperty { get; set; }
        /// <summary>
        /// The CommandArgument annotation declares that the named command receives an argument
        /// called item, taken from the collection item.
        /// </summary>
        [CommandArgument("item", CommandArgumentTypeSource.CollectionItem)]
        public string EnterCommand { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UINavBarAttribute"/> class.
        /// </summary>
        public UINavBarAttribute() { }
        public UINavBarAttribute(string itemGroupMember)
        {
            this.ItemGroupMember = itemGroupMember;
        }
        /// <summary>
        /// The first parameter goes into ItemGroupMember, the same property the one-argument
        /// overload sets. The other two describe where groups come from and which of their members
        /// holds the id.
        /// </summary>
        public UINavBarAttribute(string itemGroupIdMember, string groupSourceProperty, string groupIdMember)
        {
            this.ItemGroupMember = itemGroupIdMember;
            this.GroupSourceProperty = groupSourceProperty;
            this.GroupIdMember = groupIdMember;
        }

        #endregion
    }
}
