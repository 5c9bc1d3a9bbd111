/*
 * Builds sections view settings by copying the id, view and display member names straight from a
 * UISectionsAttribute. The names are stored as plain strings, and no property lookup happens here.
 */
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.Utils;
using DefaultSource = System.Collections.IEnumerable;

namespace FenraNix.UI.Design.Controls;

/// <inheritdoc />
public class SectionsViewControlSettings : UIControlSettings
{
    /// <inheritdoc />
    protected internal override bool IsFullViewControl() => true;

    /// <summary>
    /// View id member.
    /// </summary>
    public string ViewIdMember { get; set; }
    /// <summary>
    /// View member.
    /// </summary>
    public string ViewMember { get; set; }
    /// <summary>
    /// Display member.
    /// </summary>
    public string DisplayMember { get; set; }
}

/// <inheritdoc />
public class SectionsViewControlSettingsResolver : ControlSettingsResolver<UISectionsAttribute, SectionsViewControlSettings>
{
    /// <inheritdoc />
    protected override SectionsViewControlSettings Resolve(UIModelResolver resolver, Descriptors.UIModelPropertyDescriptor descriptor, UISectionsAttribute attribute)
    {
        var settings = CreateSettings();
        // Each of the three names is copied as given, null included; none of them is checked
        // against the model at this point.
        settings.ViewIdMember = attribute.IdMember;
        settings.ViewMember = attribute.ViewMember;
        settings.DisplayMember = attribute.DisplayMember;
        return settings;
    }
}
