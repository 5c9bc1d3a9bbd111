/*
 * Resolves list control settings in three passes. It copies the UIListAttribute's flags and checks
 * its named properties against the model. It then guesses focused-item and selected-rows
 * properties from name suffixes where the attribute named none. Finally it looks up the add,
 * delete and enter commands by name on the resolver's model. The command names wait in locals
 * until that last pass, so a missing command is reported through AttributeMethodNotFound instead
 * of being assigned.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.ViewModels;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Controls
{
    public class ListControlSettingsResolver : ControlSettingsResolver<UIListAttribute, ListControlSettings>
    {
        protected override ListControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIListAttribute attribute)
        {
            var settings = CreateSettings();
            // These stay null when there is no attribute, so the command lookups below are
            // skipped.
            string addCommand = null, deleteCommand = null, enterCommand = null;

            if (attribute != null)
            {
#pragma warning disable 618
                settings.ViewType = attribute.ViewType;
                settings.ShowMenu = attribute.ShowMenu;
                settings.ShowFind = attribute.ShowFind;
                settings.ShowDetails = attribute.ShowDetails;
                settings.ShowColumns = attribute.ShowColumns;
                settings.AllowSorting = attribute.AllowSorting;
                settings.ReadOnly = attribute.ReadOnly;
                // CheckProperty validates each named property against an expected type. That type
                // is bool for the read-only and editable members, string for find-filter text and
                // grouping, and null where any type is accepted.
                settings.ReadOnlyMember = resolver.CheckProperty(descriptor, attribute.ReadOnlyProperty, typeof(bool), attribute, nameof(UIListAttribute.ReadOnlyProperty));
                settings.Editable = attribute.Editable;
                settings.EditableMember = resolver.CheckProperty(descriptor, attribute.EditableProperty, typeof(bool), attribute, nameof(UIListAttribute.EditableProperty));
                settings.SelectMode = attribute.SelectMode;
                settings.FindFilterTextMember = resolver.CheckProperty(descriptor, attribute.FindFilterTextProperty, typeof(string), attribute, nameof(UIListAttribute.FindFilterTextProperty));
                settings.FocusedItemMember = resolver.CheckProperty(descriptor, attribute.FocusedItemProperty, null, attribute, nameof(UIListAttribute.FocusedItemProperty));
                settings.SelectedRowsMember = resolver.CheckProperty(descriptor, attribute.SelectedItemsProperty, null, attribute, nameof(UIListAttribute.SelectedItemsProperty));
                settings.DetailsViewMember = attribute.DetailsViewMember;
                // GroupMember and GroupMemberProperty are marked obsolete; warning 618 is disabled
                // around this block so they can still be filled.
                settings.GroupMember = attribute.GroupMember;
                settings.GroupMemberProperty = resolver.CheckProperty(descriptor, attribute.GroupMemberProperty, typeof(string), attribute, nameof(UIListAttribute.GroupMemberProperty));
                addCommand = attribute.AddCommand;
                deleteCommand = attribute.DeleteCommand;
                enterCommand = attribute.EnterCommand;
                settings.FilterViewProperty = resolver.CheckProperty(descriptor, attribute.FiltersViewProperty, null, attribute, nameof(UIListAttribute.FiltersViewProperty));
#pragma warning restore 618
            }

            // Guess
            if (settings.FocusedItemMember == null && attribute?.FocusedItemProperty == null)
                settings.FocusedItemMember = resolver.GetRelatedProperty(descriptor, resolver.GetSuffixForFocusedItem(), false);
            // As with the focused item, guessing runs only when the attribute named no property at
            // all. A named property that fails CheckProperty is not replaced by a guess. Without
            // an attribute, both guesses run.
            if (settings.SelectedRowsMember == null && attribute?.SelectedItemsProperty == null)
                settings.SelectedRowsMember = resolver.GetRelatedProperty(descriptor, resolver.GetSuffixForSelectedItems(), false);


            // Null or empty command names are skipped. Otherwise the name is looked up among the
            // commands of resolver.Model, and a failed lookup is reported and leaves InsertCommand
            // null. The delete and enter commands follow the same steps.
            if (!string.IsNullOrEmpty(addCommand))
            {
                var wItemCommand = resolver.GetCommandByName(resolver.Model, addCommand);
                if (wItemCommand == null)
                    resolver.AttributeMethodNotFound<UIListAttribute>(descriptor, addCommand, nameof(UIListAttribute.AddCommand));
                else
                    settings.InsertCommand = wItemCommand;
            }

            if (!string.IsNullOrEmpty(deleteCommand))
            {
                var wItemCommand = resolver.GetCommandByName(resolver.Model, deleteCommand);
                if (wItemCommand == null)
                    resolver.AttributeMethodNotFound<UIListAttribute>(descriptor, deleteCommand, nameof(UIListAttribute.DeleteCommand));
                else
                    settings.DeleteCommand = wItemCommand;
            }

            if (!string.IsNullOrEmpty(enterCommand))
            {
                var wItemCommand = resolver.GetCommandByName(resolver.Model, enterCommand);
                if (wItemCommand == null)
                    resolver.AttributeMethodNotFound<UIListAttribute>(descriptor, enterCommand, nameof(UIListAttribute.EnterCommand));
                else
                    settings.EnterCommand = wItemCommand;
            }

            return settings;
        }
    }
}
