/*
 * Builds date/time settings for DateTime properties. It takes the kind from the attribute when
 * there is one and allows null when the property type is nullable.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Controls
{
    public class DateTimeControlSettingsResolver : ControlSettingsResolver<UIDateTimeAttribute, DateTimeControlSettings>
    {
        public override IList<Type> ValueTypes { get; } = new[] { typeof(DateTime) };

        protected override DateTimeControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIDateTimeAttribute attribute)
        {
            var settings = CreateSettings();
            if (attribute != null)
                settings.DateTimeType = attribute.DateTimeType;
            // AllowNull depends only on the property type, whether or not an attribute was given.
            settings.AllowNull = descriptor.PropertyType.IsNullableType();

            return settings;
        }
    }
}
