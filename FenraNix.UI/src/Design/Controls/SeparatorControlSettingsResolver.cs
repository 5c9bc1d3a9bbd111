/*
 * Supplies settings for a separator control, which carries no configuration beyond being marked
 * atomic.
 */
using FenraNix.UI.Annotations;
using DefaultSource = System.Type;

namespace FenraNix.UI.Design.Controls;

/// <inheritdoc />
public class SeparatorControlSettings : UIControlSettings
{
    /// <inheritdoc />
    protected internal override bool IsAtomic() => true;
}

/// <inheritdoc />
public class SeparatorControlSettingsResolver : ControlSettingsResolver<UISeparatorAttribute, SeparatorControlSettings>
{
    /// <inheritdoc />
    protected override SeparatorControlSettings Resolve(UIModelResolver resolver, Descriptors.UIModelPropertyDescriptor descriptor, UISeparatorAttribute attribute)
    {
        // The attribute and descriptor are ignored; every separator gets identical fresh settings.
        return CreateSettings();
    }
}
