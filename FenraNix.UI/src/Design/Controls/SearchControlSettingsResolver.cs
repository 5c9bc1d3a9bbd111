/*
 * Builds search control settings from an optional UISearchAttribute. Resolve turns the attribute's
 * progress and target property names into property descriptors through the model resolver.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using DefaultSource = System.Type;

namespace FenraNix.UI.Design.Controls;

/// <inheritdoc />
public class SearchControlSettings : UIControlSettings
{
    /// <inheritdoc />
    protected internal override bool IsAtomic() => true;

    /// <summary>
    /// Progress member.
    /// </summary>
    public IPropertyDescriptor ProgressMember { get; set; }

    /// <summary>
    /// Target member.
    /// </summary>
    public IPropertyDescriptor TargetMember { get; set; }
}

/// <inheritdoc />
public class SearchControlSettingsResolver : ControlSettingsResolver<UISearchAttribute, SearchControlSettings>
{
    /// <inheritdoc />
    protected override SearchControlSettings Resolve(UIModelResolver resolver, Descriptors.UIModelPropertyDescriptor descriptor, UISearchAttribute attribute)
    {
        // If there is no attribute, both descriptors stay null.
        var settings = CreateSettings();

        if (attribute is not null)
        {
            // A null or empty name skips CheckProperty entirely and leaves the descriptor null.
            // For example, ProgressProperty = "" gives ProgressMember = null without any lookup.
            settings.ProgressMember = !string.IsNullOrEmpty(attribute.ProgressProperty) ? resolver.CheckProperty(descriptor, attribute.ProgressProperty, null, attribute, nameof(UISearchAttribute.ProgressProperty)) : null;
            settings.TargetMember = !string.IsNullOrEmpty(attribute.TargetProperty) ? resolver.CheckProperty(descriptor, attribute.TargetProperty, null, attribute, nameof(UISearchAttribute.TargetProperty)) : null;
        }

        return settings;
    }
}
