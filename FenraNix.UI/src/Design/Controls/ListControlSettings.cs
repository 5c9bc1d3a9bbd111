/*
 * Settings for a list control: view and menu flags, and read-only and editable states given either
 * as fixed values or as bool properties of the model. It also holds selection and find-filter
 * members, insert, delete and enter commands, and an item template.
 */
using System;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.ViewModels;

namespace FenraNix.UI.Design.Controls
{
    public class ListControlSettings : CollectionControlSettings
    {
        public bool ReadOnly { get; set; }
        public IPropertyDescriptor ReadOnlyMember { get; set; }
        public IPropertyDescriptor EditableMember { get; set; }
        public bool ShowFind { get; set; }
        public bool ShowDetails { get; set; }
        public IPropertyDescriptor FindFilterTextMember { get; set; }
        /// <summary>
        /// The AllowSorting, Editable, ShowColumns and ShowMenu defaults only survive when no
        /// UIListAttribute is present, because the resolver otherwise overwrites each one from the
        /// attribute.
        /// </summary>
        public bool AllowSorting { get; set; } = true;
        public UIListViewType ViewType { get; set; }
        public bool Editable { get; set; } = true;
        public bool ShowMenu { get; set; } = UIFrameworkConfig.ListAttributeShowMenuDefault;
        public bool ShowColumns { get; set; } = true;
        public UIListSelectMode SelectMode { get; set; }
        public IPropertyDescriptor SelectedRowsMember { get; set; }
        public UIElementCommand InsertCommand { get; set; }
        public UIElementCommand DeleteCommand { get; set; }
        public UIElementCommand EnterCommand { get; set; }
        public UIWindowModel ItemTemplate { get; set; }
        [Obsolete("Please specify groups at column level.", false)]
        public string GroupMember { get; set; }
        [Obsolete("Please specify groups at column level.", false)]
        public IPropertyDescriptor GroupMemberProperty { get; set; }
    }
}
