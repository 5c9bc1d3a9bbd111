/*
 * Builds time span editor settings from a UITimeSpanAttribute and the property's type. The
 * settings also create a formatter that renders TimeSpan values using the configured precision and
 * time-of-day mode.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Controls;

/// <inheritdoc />
public class TimeSpanControlSettings : UIControlSettings
{
    /// <inheritdoc />
    protected internal override bool IsEdit() => true;

    /// <summary>
    /// TimeSpan type.
    /// </summary>
    public UITimeSpanType TimeSpanType { get; set; }
    /// <summary>
    /// Precision.
    /// </summary>
    public UITimeSpanPrecision Precision { get; set; } = UITimeSpanPrecision.Minutes;
    /// <summary>
    /// Gets whether can be assigned null.
    /// </summary>
    public bool AllowNull { get; set; }

    /// <inheritdoc />
    protected internal override Func<object?, object?, string?>? CreateCustomFormatter()
    {
        // The precision and mode are copied into locals, so the returned formatter keeps the
        // values from creation time even if the settings change later.
        var precision = Precision;
        var timeOfDay = TimeSpanType == UITimeSpanType.TimeOfDay;
        // The first argument is ignored, and any value that is not a TimeSpan, including null,
        // formats as null.
        return (_, value) => value is TimeSpan t ? t.ToString(precision, timeOfDay) : null;
    }
}

/// <inheritdoc />
public class TimeSpanControlSettingsResolver : ControlSettingsResolver<UITimeSpanAttribute, TimeSpanControlSettings>
{
    /// <inheritdoc />
    protected override TimeSpanControlSettings Resolve(UIModelResolver resolver, Descriptors.UIModelPropertyDescriptor descriptor, UITimeSpanAttribute attribute)
    {
        var settings = CreateSettings();
        // AllowNull comes from the property type alone, so a TimeSpan? property gets true whether
        // or not an attribute is present.
        settings.AllowNull = descriptor.PropertyType.IsNullableType();

        if (attribute is not null)
        {
            settings.TimeSpanType = attribute.TimeSpanType;
            // Without an attribute, Precision keeps its initial value of Minutes.
            settings.Precision = attribute.Precision;
        }

        return settings;
    }

    /// <inheritdoc />
    public override IList<Type> ValueTypes { get; } = new[] { typeof(TimeSpan) };
}
