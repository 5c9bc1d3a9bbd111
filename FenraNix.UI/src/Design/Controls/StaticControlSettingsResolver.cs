/*
 * Builds settings for a static control from an optional UIStaticAttribute. Resolve fills the type,
 * text display, link and alignment from the attribute, then applies defaults. Link-type statics
 * are centred unless an alignment is given, and the text and link members fall back to related
 * properties found by name suffix when neither is configured.
 */
using FenraNix.UI.Annotations;
using DefaultSource = System.Type;

namespace FenraNix.UI.Design.Controls;

/// <inheritdoc />
public class StaticControlSettings : UIControlSettings
{
    /// <inheritdoc />
    protected internal override bool IsEdit() => true;

    /// <summary>
    /// Static control type.
    /// </summary>
    public virtual UIStaticType StaticType { get; set; }
    /// <summary>
    /// Alignment.
    /// </summary>
    public UIAlignment Alignment { get; set; }
    /// <summary>Older name of <see cref="Alignment"/>.</summary>
    public TextAlignment HorizontalAlignment { get => (TextAlignment)Alignment; set => Alignment = (UIAlignment)value; }

    /// <summary>
    /// View display.
    /// </summary>
    public UIElementDisplay CustomDisplay { get; set; } = new();
    /// <summary>
    /// View link.
    /// </summary>
    public UIElementLink Link { get; set; } = new();
}

/// <inheritdoc />
public class StaticControlSettingsResolver : ControlSettingsResolver<UIStaticAttribute, StaticControlSettings>
{
    /// <inheritdoc />
    protected override StaticControlSettings Resolve(UIModelResolver resolver, Descriptors.UIModelPropertyDescriptor descriptor, UIStaticAttribute attribute)
    {
        var settings = CreateSettings();
        // Records whether the attribute supplied an explicit alignment, so the Link default below
        // cannot override it.
        var alignment = false;

        if (attribute is not null)
        {
            settings.StaticType = attribute.Type;
            settings.CustomDisplay = new UIElementDisplay
            {
                TextMember = resolver.CheckProperty(descriptor, attribute.TextProperty, null, attribute, nameof(UIStaticAttribute.TextProperty)),
                TextProvider = attribute.GetTextDisplayProvider()
            };
            // Link takes attribute.Link when set and otherwise the link command name.
            settings.Link = new UIElementLink
            {
                Link = attribute.Link ?? attribute.LinkCommandName,
                LinkMember = resolver.CheckProperty(descriptor, attribute.LinkProperty, null, attribute, nameof(UIStaticAttribute.LinkProperty)),
                LinkProvider = attribute.GetLinkProvider()
            };

            if (attribute.HasAlignment)
            {
                settings.Alignment = attribute.Alignment;
                alignment = true;
            }
        }

        // With no attribute or no HasAlignment, a Link-type static is centred; other types keep
        // the default alignment.
        if (!alignment)
        {
            if (settings.StaticType == UIStaticType.Link)
                settings.Alignment = UIAlignment.Center;
        }

        // The fallback runs only when the display is empty and no TextProperty was named. A named
        // property that failed to resolve therefore gets no suffix-based replacement, while a
        // missing attribute always reaches this fallback.
        if (settings.CustomDisplay.IsEmpty && attribute?.TextProperty is null)
        {
            settings.CustomDisplay.TextMember = resolver.GetRelatedProperty(descriptor, resolver.GetSuffixForStaticDisplay(), false, typeof(string));
        }

        if (settings.Link.IsEmpty && attribute?.LinkProperty is null)
        {
            // This works the same way as the text fallback, but the lookup uses the value-link
            // suffix and does not pass a string type.
            settings.Link.LinkMember = resolver.GetRelatedProperty(descriptor, resolver.GetSuffixForValueLink());
        }

        return settings;
    }
}
