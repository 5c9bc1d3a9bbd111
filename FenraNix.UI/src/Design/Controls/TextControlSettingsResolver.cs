/*
 * Builds text control settings from an optional UITextAttribute. The settings count as atomic only
 * while the editor is not read-only.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Controls;

/// <inheritdoc />
public class TextControlSettings : UIControlSettings
{
    /// <inheritdoc />
    protected internal override bool IsAtomic() => !IsReadOnlyEditor;

    /// <summary>
    /// View type.
    /// </summary>
    public UITextViewType ViewType { get; set; }
    /// <summary>
    /// Alignment.
    /// </summary>
    public UIAlignment Alignment { get; set; }
    /// <summary>
    /// Vertical alignment.
    /// </summary>
    public UIAlignment VerticalAlignment { get; set; }
    /// <summary>
    /// Whether editor is non-editable.
    /// </summary>
    public bool IsReadOnlyEditor { get; set; }

    /// <summary>
    /// Custom formatter.
    /// </summary>
    public Func<object?, object?, string?>? CustomFormatter { get; set; }
}

/// <inheritdoc />
public class TextControlSettingsResolver : ControlSettingsResolver<UITextAttribute, TextControlSettings>
{
    /// <inheritdoc />
    protected override TextControlSettings Resolve(UIModelResolver resolver, Descriptors.UIModelPropertyDescriptor descriptor, UITextAttribute attribute)
    {
        // Without an attribute, the view type and both alignments keep their default values.
        var settings = CreateSettings();

        if (attribute is not null)
        {
            settings.ViewType = attribute.ViewType;

            // The HasAlignment and HasVerticalAlignment flags decide whether each alignment is
            // copied, so an attribute that sets neither leaves both at their defaults.
            if (attribute.HasAlignment)
                settings.Alignment = attribute.Alignment;
            if (attribute.HasVerticalAlignment)
                settings.VerticalAlignment = attribute.VerticalAlignment;
        }

        // ValueTypes below returns an empty list.
        return settings;
    }
    /// <inheritdoc />
    public override IList<Type> ValueTypes => Type.EmptyTypes;
}
