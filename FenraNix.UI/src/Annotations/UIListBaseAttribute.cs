/*
 * Defines the abstract base for list-style data attributes, holding display toggles, selection
 * mode and the names of related properties and commands a list view is configured with. It has no
 * constructor logic, so every value comes from property initializers or named arguments. The tree
 * attribute below derives from it.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.Design;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    /// <exclude />
    public abstract class UIListBaseAttribute : UIDataTypeAttribute
    {
        public UIListViewType ViewType { get; set; }

        public bool ReadOnly { get; set; }
        [RelatedProperty(typeof(bool), IsOneWay = true)] public string ReadOnlyProperty { get; set; }

        /// <summary>
        /// DefaultValue only records true as metadata; the initializer is what makes AllowSorting
        /// start as true, so the two must change together, and the same holds for Editable and
        /// ShowColumns.
        /// </summary>
        [DefaultValue(true)] public bool AllowSorting { get; set; } = true;

        [DefaultValue(true)] public bool Editable { get; set; } = true;
        [RelatedProperty(typeof(bool), IsOneWay = true)] public string EditableProperty { get; set; }

        public bool ShowFind { get; set; }
        /// <summary>
        /// The default is copied from the framework config when each attribute instance is
        /// constructed, so a later change to the config does not alter instances already created.
        /// </summary>
        public bool ShowMenu { get; set; } = UIFrameworkConfig.ListAttributeShowMenuDefault;
        [DefaultValue(true)] public bool ShowColumns { get; set; } = true;
        public bool ShowDetails { get; set; }
        public UIListSelectMode SelectMode { get; set; }
        public string DetailsViewMember { get; set; }

        [RelatedProperty(typeof(string))]
        public string FindFilterTextProperty { get; set; }
        [RelatedProperty(RelatedPropertyTypeSource.RootPropertyItem, Suffix = "FocusedItem")]
        public string FocusedItemProperty { get; set; }
        [RelatedProperty(RelatedPropertyTypeSource.RootPropertyItems, Suffix = "SelectedItems")]
        public string SelectedItemsProperty { get; set; }

        /// <summary>
        /// Both obsolete properties forward to the current ones and have no storage of their own,
        /// so setting FocusedRowProperty is the same as setting FocusedItemProperty.
        /// </summary>
        [Obsolete("Please use FocusedItemProperty instead.", false)]
        public string FocusedRowProperty { get => FocusedItemProperty; set => FocusedItemProperty = value; }
        [Obsolete("Please use SelectedItemsProperty instead.", false)]
        public string SelectedRowsProperty { get => SelectedItemsProperty; set => SelectedItemsProperty = value; }

        public string AddCommand { get; set; }
        public string AddChildCommand { get; set; }

        [CommandArgument("item", CommandArgumentTypeSource.CollectionItem)] public string DeleteCommand { get; set; }
        [CommandArgument("item", CommandArgumentTypeSource.CollectionItem)] public string EnterCommand { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [RelatedProperty]
        public string FiltersViewProperty { get; set; }

#pragma warning disable 1591
        [Obsolete("Please use column group index instead.", false)]
        public string GroupMember { get; set; }
        [Obsolete("Please use column group index instead.", false)]
        public string GroupMemberProperty { get; set; }
#pragma warning restore
    }
}
