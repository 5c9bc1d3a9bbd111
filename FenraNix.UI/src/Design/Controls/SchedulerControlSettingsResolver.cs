/*
 * Builds the settings for a scheduler control from an optional UISchedulerAttribute on a model
 * property. Resolve starts from fresh settings and, when the attribute is present, copies its item
 * and resource member names into the SchedulerControlMapping. It then resolves three named
 * properties and three named commands through the UIModelResolver. The mapping keeps each member
 * name inside its own MemberDelegateCache and falls back to a fixed default name whenever it is
 * given null, so every entry always holds a name.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.Utils;
using DefaultSource = System.Collections.IEnumerable;

namespace FenraNix.UI.Design.Controls;

/// <inheritdoc />
public class SchedulerControlSettings : UIControlSettings
{
    /// <inheritdoc />
    protected internal override bool IsFullViewControl() => true;

    /// <summary>
    /// Item mapping.
    /// </summary>
    public SchedulerControlMapping Mapping { get; } = new();

    /// <summary>
    /// Slot size.
    /// </summary>
    public IPropertyDescriptor IntervalProperty { get; set; }
    /// <summary>
    /// Resources.
    /// </summary>
    public IPropertyDescriptor ResourcesProperty { get; set; }
    /// <summary>
    /// Grouping mode.
    /// </summary>
    public IPropertyDescriptor GroupingProperty { get; set; }

    /// <summary>
    /// Enter command.
    /// </summary>
    public UIElementCommand EnterCommand { get; set; }

    /// <summary>
    /// Update item command.
    /// </summary>
    public UIElementCommand UpdateCommand { get; set; }
    /// <summary>
    /// Create item command.
    /// </summary>
    public UIElementCommand CreateCommand { get; set; }
}

/// <inheritdoc />
public class SchedulerControlSettingsResolver : ControlSettingsResolver<UISchedulerAttribute, SchedulerControlSettings>
{
    /// <inheritdoc />
    protected override SchedulerControlSettings Resolve(UIModelResolver resolver, Descriptors.UIModelPropertyDescriptor descriptor, UISchedulerAttribute attribute)
    {
        // The fresh settings already hold a mapping whose caches are seeded with the default
        // names, so a missing attribute still yields a usable mapping.
        var settings = CreateSettings();

        // Without an attribute, the mapping keeps its defaults and the three properties and three
        // commands stay unset.
        if (attribute is not null)
        {
            // The attribute values are copied even when null, because each mapping setter turns
            // null back into its default; for example, a null ItemStartMember rebuilds the cache
            // with "Start".
            settings.Mapping.ItemIdMember = attribute.ItemIdMember;
            settings.Mapping.ItemResourceIdMember = attribute.ItemResourceIdMember;
            settings.Mapping.ItemStartMember = attribute.ItemStartMember;
            settings.Mapping.ItemEndMember = attribute.ItemEndMember;
            settings.Mapping.ItemSubjectMember = attribute.ItemSubjectMember;
            settings.Mapping.ItemDescriptionMember = attribute.ItemDescriptionMember;
            settings.Mapping.ItemColorMember = attribute.ItemColorMember;
            settings.Mapping.ItemPercentCompleteMember = attribute.ItemPercentCompleteMember;
            settings.Mapping.ResourceIdMember = attribute.ResourceIdMember;
            settings.Mapping.ResourceCaptionMember = attribute.ResourceCaptionMember;

            // Each lookup passes the descriptor, the name to find, a null type argument, the
            // attribute and the nameof of the attribute member that supplied the name.
            settings.IntervalProperty = resolver.CheckProperty(descriptor, attribute.IntervalProperty, null, attribute, nameof(UISchedulerAttribute.IntervalProperty));
            settings.ResourcesProperty = resolver.CheckProperty(descriptor, attribute.ResourcesProperty, null, attribute, nameof(UISchedulerAttribute.ResourcesProperty));
            settings.GroupingProperty = resolver.CheckProperty(descriptor, attribute.GroupingProperty, null, attribute, nameof(UISchedulerAttribute.GroupingProperty));

            // Commands are resolved through the same resolver and, like the properties above,
            // receive the attribute and the nameof of their source member.
            settings.EnterCommand = resolver.CheckCommand(descriptor, attribute.EnterCommand, attribute, nameof(UISchedulerAttribute.EnterCommand));
            settings.UpdateCommand = resolver.CheckCommand(descriptor, attribute.UpdateCommand, attribute, nameof(UISchedulerAttribute.UpdateCommand));
            settings.CreateCommand = resolver.CheckCommand(descriptor, attribute.CreateCommand, attribute, nameof(UISchedulerAttribute.CreateCommand));
        }

        return settings;
    }
}

/// <summary>
/// Scheduler control mapping.
/// </summary>
public class SchedulerControlMapping
{
    /// <summary>
    /// Returns a reference to the backing field rather than a value. Internal callers read the
    /// stored cache in place, and the setter below replaces the field itself by assigning through
    /// this reference.
    /// </summary>
    internal ref MemberDelegateCache ItemId => ref _itemId;
    /// <summary>
    /// Item id.<br/>Default: Id.
    /// </summary>
    public string ItemIdMember
    {
        get => ItemId.MemberName;
        // A null value falls back to nameof(SchedulingItem.Id), which is "Id"; any other value
        // builds a new cache for that name and discards the old cache.
        set => ItemId = new(value ?? nameof(Design.Models.SchedulingItem.Id));
    }

    internal ref MemberDelegateCache ItemResourceId => ref _itemResourceId;

    /// <summary>
    /// Item resource id.<br/>Default: ResourceId.
    /// </summary>
    public string ItemResourceIdMember
    {
        get => ItemResourceId.MemberName;
        // The default here comes from nameof on SchedulingItem.ResourceId, so it yields
        // "ResourceId", the same name used to seed _itemResourceId.
        set => ItemResourceId = new(value ?? nameof(Design.Models.SchedulingItem.ResourceId));
    }

    internal ref MemberDelegateCache ItemStart => ref _itemStart;

    /// <summary>
    /// Item start member.<br/>Default: Start.
    /// </summary>
    public string ItemStartMember
    {
        get => ItemStart.MemberName;
        // The remaining item members use string literals for their defaults, and each literal
        // matches the value used to seed its field.
        set => ItemStart = new(value ?? "Start");
    }

    internal ref MemberDelegateCache ItemEnd => ref _itemEnd;

    /// <summary>
    /// Item end member.<br/>Default: End.
    /// </summary>
    public string ItemEndMember
    {
        get => ItemEnd.MemberName;
        set => ItemEnd = new(value ?? "End");
    }

    internal ref MemberDelegateCache ItemSubject => ref _itemSubject;

    /// <summary>
    /// Item subject member.<br/>Default: Subject.
    /// </summary>
    public string ItemSubjectMember
    {
        get => ItemSubject.MemberName;
        set => ItemSubject = new(value ?? "Subject");
    }

    internal ref MemberDelegateCache ItemDescription => ref _itemDescription;

    /// <summary>
    /// Item description member.<br/>Default: Description.
    /// </summary>
    public string ItemDescriptionMember
    {
        get => ItemDescription.MemberName;
        set => ItemDescription = new(value ?? "Description");
    }

    internal ref MemberDelegateCache ItemColor => ref _itemColor;

    /// <summary>
    /// Item color member.<br/>Default: Color.
    /// </summary>
    public string ItemColorMember
    {
        // Unlike the other accessors, this one reads and writes _itemColor directly; the result is
        // the same as going through ItemColor.
        get => _itemColor.MemberName;
        set => _itemColor = new(value ?? "Color");
    }

    internal ref MemberDelegateCache ItemPercentComplete => ref _itemPercentComplete;
    /// <summary>
    /// Item percent complete member.<br/>Default: PercentComplete.
    /// </summary>
    public string ItemPercentCompleteMember
    {
        get => ItemPercentComplete.MemberName;
        // Setting "Progress" stores a cache for that name; setting null restores
        // "PercentComplete".
        set => ItemPercentComplete = new(value ?? "PercentComplete");
    }

    internal ref MemberDelegateCache ResourceId => ref _resourceId;
    /// <summary>
    /// Resource id member.<br/>Default: Id.
    /// </summary>
    public string ResourceIdMember
    {
        get => ResourceId.MemberName;
        // Resources have their own id cache. It defaults to "Id" like items do, but it is kept in
        // a separate field so the two can be mapped independently.
        set => ResourceId = new(value ?? "Id");
    }

    internal ref MemberDelegateCache ResourceCaption => ref _resourceCaption;

    /// <summary>
    /// Resource caption member.<br/>Default: Caption.
    /// </summary>
    public string ResourceCaptionMember
    {
        get => ResourceCaption.MemberName;
        // Setting null on this property restores "Caption".
        set => ResourceCaption = new(value ?? "Caption");
    }

    // Fields
    private MemberDelegateCache _itemId = new("Id");
    /// <summary>
    /// Each field starts with the same default name its setter uses for null, so a new mapping is
    /// already consistent before any setter runs.
    /// </summary>
    private MemberDelegateCache _itemResourceId = new("ResourceId");
    private MemberDelegateCache _itemStart = new("Start");
    private MemberDelegateCache _itemEnd = new("End");
    private MemberDelegateCache _itemSubject = new("Subject");
    private MemberDelegateCache _itemDescription = new("Description");
    private MemberDelegateCache _itemColor = new("Color");
    private MemberDelegateCache _itemPercentComplete = new("PercentComplete");
    /// <summary>
    /// _resourceId and _itemId both start as "Id" but are separate caches, so changing one leaves
    /// the other unchanged.
    /// </summary>
    private MemberDelegateCache _resourceId = new("Id");
    private MemberDelegateCache _resourceCaption = new("Caption");

}
