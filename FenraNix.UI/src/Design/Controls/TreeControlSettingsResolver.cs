using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Controls;

/// <inheritdoc />
public class TreeControlSettings : CollectionControlSettings
{
    /// <summary>
    /// Whether collection is readonly.
    /// </summary>
    public bool ReadOnly { get; set; }
    /// <summary>
    /// Whether find control can be shown.
    /// </summary>
    public bool ShowFind { get; set; }
    /// <summary>
    /// Find text filter.
    /// </summary>
    public IPropertyDescriptor? FindFilterTextMember { get; set; }

    /// <summary>
    /// View type.
    /// </summary>
    public UIListViewType ViewType { get; set; }
    /// <summary>
    /// Indicates that recursive view form must be rendered. Don't repeat nested lists.
    /// </summary>
    public bool ForceRecursiveView { get; set; }
    /// <summary>
    /// Don't use first item as datasource.
    /// </summary>
    public bool SkipRootDataSource { get; set; }
    /// <summary>
    /// Specifies the name of the Boolean property of nodes that determines when the endless expansion expander should be displayed next to a node. 
    /// </summary>
    public string? IsLeafMember { get; set; }
    /// <summary>
    /// Focused item parent.
    /// </summary>
    public IPropertyDescriptor? FocusedParentMember { get; set; }

    /// <summary>
    /// Node key.
    /// </summary>
    public string? KeyMember { get; set; }
    /// <summary>
    /// Node parent.
    /// </summary>
    public string? ParentMember { get; set; }
    /// <summary>
    /// Node children.
    /// </summary>
    public string? ChildNodesMember { get; set; }

    /// <summary>
    /// Enter command.
    /// </summary>
    public UIElementCommand? EnterCommand { get; set; }
    /// <summary>
    /// Insert node command.
    /// </summary>
    public UIElementCommand? InsertCommand { get; set; }
    /// <summary>
    /// Insert child node command.
    /// </summary>
    public UIElementCommand? InsertChildCommand { get; set; }
    /// <summary>
    /// Delete node command.
    /// </summary>
    public UIElementCommand? DeleteCommand { get; set; }

    /// <summary>
    /// Whether sorting is allowed.
    /// </summary>
    public bool AllowSorting { get; set; } = true;
    /// <summary>
    /// Whether nodes are editable.
    /// </summary>
    public bool Editable { get; set; } = true;
    /// <summary>
    /// Whether menu can be shown.
    /// </summary>
    public bool ShowMenu { get; set; } = UIFrameworkConfig.ListAttributeShowMenuDefault;
    /// <summary>
    /// Whether columns are shown.
    /// </summary>
    public bool ShowColumns { get; set; } = true;
}

/// <inheritdoc />
public class TreeControlSettingsResolver : ControlSettingsResolver<UITreeAttribute, TreeControlSettings>
{
    /// <inheritdoc />
    protected override TreeControlSettings Resolve(UIModelResolver resolver, Descriptors.UIModelPropertyDescriptor descriptor, UITreeAttribute attribute)
    {
        var settings = CreateSettings();

        string? addChildCommand = null;
        string? addCommand = null;
        string? deleteCommand = null;
        string? enterCommand = null;

        if (attribute is not null)
        {
            settings.ViewType = attribute.ViewType;
            settings.AllowSorting = attribute.AllowSorting;
            settings.ShowMenu = attribute.ShowMenu;
            settings.ShowFind = attribute.ShowFind;
            settings.ShowColumns = attribute.ShowColumns;
            settings.ReadOnly = attribute.ReadOnly;
            settings.Editable = attribute.Editable;
            settings.FindFilterTextMember = resolver.CheckProperty(descriptor, attribute.FindFilterTextProperty, typeof(string), attribute, nameof(UITreeAttribute.FindFilterTextProperty));
            settings.FocusedItemMember = resolver.CheckProperty(descriptor, attribute.FocusedItemProperty, null, attribute, nameof(UITreeAttribute.FocusedItemProperty));
            settings.DetailsViewMember = attribute.DetailsViewMember;
            settings.IsLeafMember = attribute.IsLeafMember;
            settings.FocusedParentMember = resolver.CheckProperty(descriptor, attribute.FocusedParentProperty, null, attribute, nameof(UITreeAttribute.FocusedParentProperty));
            settings.ForceRecursiveView = attribute.ForceRecursiveView;
            settings.SkipRootDataSource = attribute.SkipRootDataSource;
            settings.KeyMember = attribute.KeyMember;
            settings.ParentMember = attribute.ParentMember;
            settings.ChildNodesMember = attribute.ChildNodesMember;
            addCommand = attribute.AddCommand;
            addChildCommand = attribute.AddChildCommand;
            deleteCommand = attribute.DeleteCommand;
            enterCommand = attribute.EnterCommand;
        }

        if (settings.FocusedItemMember is null && attribute?.FocusedItemProperty is null)
            settings.FocusedItemMember = resolver.GetRelatedProperty(descriptor, resolver.GetSuffixForFocusedItem());
        if (settings.FocusedParentMember is null && attribute?.FocusedParentProperty is null)
            settings.FocusedParentMember = resolver.GetRelatedProperty(descriptor, resolver.GetSuffixForFocusedParent());

        if (!string.IsNullOrEmpty(addCommand))
        {
            var command = resolver.GetCommandByName(resolver.Model, addCommand);
            if (command is null) resolver.AttributeMethodNotFound<UIListAttribute>(descriptor, addCommand!, nameof(UIListAttribute.AddCommand));
            else settings.InsertCommand = command;
        }

        if (!string.IsNullOrEmpty(deleteCommand))
        {
            var command = resolver.GetCommandByName(resolver.Model, deleteCommand);
            if (command is null) resolver.AttributeMethodNotFound<UIListAttribute>(descriptor, deleteCommand!, nameof(UIListAttribute.DeleteCommand));
            else settings.DeleteCommand = command;
        }

        if (!string.IsNullOrEmpty(enterCommand))
        {
            var command = resolver.GetCommandByName(resolver.Model, enterCommand);
            if (command is null) resolver.AttributeMethodNotFound<UIListAttribute>(descriptor, enterCommand!, nameof(UIListAttribute.EnterCommand));
            else settings.EnterCommand = command;
        }

        if (!string.IsNullOrEmpty(addChildCommand))
        {
            var command = resolver.GetCommandByName(resolver.Model, addChildCommand);
            if (command is null) resolver.AttributeMethodNotFound<UIListAttribute>(descriptor, addChildCommand!, nameof(UIListAttribute.AddChildCommand));
            else settings.InsertChildCommand = command;
        }


        return settings;
    }
}
