/*
 * Builds tabbed view settings, which extend the sections view settings with an active view
 * property. When a UITabsAttribute is present, Resolve resolves ActiveViewProperty through the
 * model resolver and copies the id, view and display member names.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using DefaultSource = System.Type;

namespace FenraNix.UI.Design.Controls;

/// <inheritdoc />
public class TabbedViewControlSettings : SectionsViewControlSettings
{
    /// <inheritdoc />
    protected internal override bool IsFullViewControl() => true;
    /// <inheritdoc />
    protected internal override bool CanUseWithoutLayout() => true;

    /// <summary>
    /// Active view id.
    /// </summary>
    public IPropertyDescriptor ActiveViewMember { get; set; }
}

/// <inheritdoc />
public class TabbedViewControlSettingsResolver : ControlSettingsResolver<UITabsAttribute, TabbedViewControlSettings>
{
    /// <inheritdoc />
    protected override TabbedViewControlSettings Resolve(UIModelResolver resolver, Descriptors.UIModelPropertyDescriptor descriptor, UITabsAttribute attribute)
    {
        // Without an attribute, ActiveViewMember and the inherited member names all stay unset.
        var settings = CreateSettings();

        if (attribute is not null)
        {
            // This is the only member that is looked up on the model; the three names below are
            // stored as plain strings.
            settings.ActiveViewMember = resolver.CheckProperty(descriptor, attribute.ActiveViewProperty, null, attribute, nameof(UITabsAttribute.ActiveViewProperty));
            settings.ViewIdMember = attribute.IdMember;
            settings.ViewMember = attribute.ViewMember;
            settings.DisplayMember = attribute.DisplayMember;
        }

        return settings;
    }
}
