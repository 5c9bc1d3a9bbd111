/*
 * Turns DateTimeRange properties linked to the range attribute into plain range settings, without
 * reading anything from the attribute.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Controls
{
    public class DateTimeRangeControlSettingsResolver : ControlSettingsResolver<UIDateTimeRangeAttribute, DateTimeRangeControlSettings>
    {
        /// <summary>
        /// DateTimeRange is the one value type this resolver declares.
        /// </summary>
        public override IList<Type> ValueTypes { get; } = new[] { typeof(DateTimeRange) };

        protected override DateTimeRangeControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIDateTimeRangeAttribute attribute)
        {
            return CreateSettings();
        }
    }
}
