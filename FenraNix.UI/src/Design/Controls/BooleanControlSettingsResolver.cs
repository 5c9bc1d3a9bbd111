/*
 * Builds boolean control settings for bool properties, turning on three-state mode only when the
 * property is a nullable bool.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class BooleanControlSettingsResolver : ControlSettingsResolver
    {
        public override IList<Type> ValueTypes { get; } = new[] { typeof(bool) };

        public override Type AttributeType => null;

        public override UIControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIDataTypeAttribute attribute)
        {
            var settings = CreateSettings();
            // Example: a property of type bool? gives ThreeState true, and a plain bool gives
            // false; the attribute argument is not read.
            settings.ThreeState = descriptor.PropertyType == typeof(bool?);
            return settings;
        }

        protected virtual BooleanControlSettings CreateSettings() => new BooleanControlSettings();
    }
}
