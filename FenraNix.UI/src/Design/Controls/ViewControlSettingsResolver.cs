/*
 * Supplies settings for a view control, which is atomic and may be used without a layout.
 */
using FenraNix.UI.Annotations;
using DefaultSource = System.Type;

namespace FenraNix.UI.Design.Controls;

/// <inheritdoc />
public class ViewControlSettings : UIControlSettings
{
    /// <inheritdoc />
    protected internal override bool IsAtomic() => true;
    /// <inheritdoc />
    protected internal override bool CanUseWithoutLayout() => true;
}

/// <inheritdoc />
public class ViewControlSettingsResolver : ControlSettingsResolver<UIViewAttribute, ViewControlSettings>
{
    /// <inheritdoc />
    protected override ViewControlSettings Resolve(UIModelResolver resolver, Descriptors.UIModelPropertyDescriptor descriptor, UIViewAttribute attribute)
    {
        // The attribute and descriptor are ignored, so every view gets identical fresh settings.
        return CreateSettings();
    }
}
