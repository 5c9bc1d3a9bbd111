/*
 * Resolves numeric control settings by layering sources. It starts from bounds and decimal places
 * taken from the property's unwrapped type, then applies a UINumericAttribute, then a
 * RangeAttribute when no bounds were given. Last, it guesses unit, decimal-places, minimum and
 * maximum properties by name suffix wherever the attribute named none.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using FenraNix.Utils;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Controls
{
    public class NumericControlSettingsResolver : ControlSettingsResolver<UINumericAttribute, NumericControlSettings>
    {
        protected override NumericControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UINumericAttribute attribute)
        {
            var propertyType = (Nullable.GetUnderlyingType(descriptor.PropertyType) ?? descriptor.PropertyType);
            var propertyTypeCode = propertyType.GetTypeCode();

            var settings = CreateSettings();

            // The unwrapped type differs from the declared one only for Nullable<T>, so int? gives
            // AllowNull true and int gives false.
            settings.AllowNull = (propertyType != descriptor.PropertyType);

            (settings.Minimum, settings.Maximum) = propertyTypeCode switch
            {
                TypeCode.SByte => ((object)sbyte.MinValue, (object)sbyte.MaxValue),
                TypeCode.Byte => ((object)byte.MinValue, (object)byte.MaxValue),
                TypeCode.Int16 => ((object)short.MinValue, (object)short.MaxValue),
                TypeCode.UInt16 => ((object)ushort.MinValue, (object)ushort.MaxValue),
                TypeCode.Int32 => ((object)int.MinValue, (object)int.MaxValue),
                TypeCode.UInt32 => ((object)uint.MinValue, (object)uint.MaxValue),
                TypeCode.Int64 => ((object)long.MinValue, (object)long.MaxValue),
                TypeCode.UInt64 => ((object)ulong.MinValue, (object)ulong.MaxValue),
                TypeCode.Single => ((object)decimal.MinValue, (object)decimal.MaxValue),
                TypeCode.Double => ((object)decimal.MinValue, (object)decimal.MaxValue),
                TypeCode.Decimal => ((object)decimal.MinValue, (object)decimal.MaxValue),
                TypeCode.String => ((object)decimal.MinValue, (object)decimal.MaxValue),
                _ => ((object)null, (object)null)
            };
            // Integer types got their own boxed bounds above (a byte gives 0 and 255 as bytes) and
            // keep the default DecimalPlaces. Float, double, decimal and string got decimal bounds
            // and here take the platform's default decimal places. Any other type code leaves both
            // bounds null.
            switch (propertyTypeCode)
            {
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                case TypeCode.String:
                    settings.DecimalPlaces = UIPlatformSettings.Current.DefaultDecimalPlaces;
                    break;
            }

            // Attribute values override the type-derived ones only when set: DecimalPlaces when
            // HasDecimalPlaces is true, and Minimum and Maximum when non-null. Member properties
            // are checked against int for decimal places and against the unwrapped property type
            // for the bounds.
            if (attribute != null)
            {
                settings.Unit = attribute.Unit;
                settings.UnitMember = resolver.CheckProperty(descriptor, attribute.UnitProperty, null, attribute, nameof(UINumericAttribute.UnitProperty));
                settings.UnitDisplayProvider = attribute.GetUnitDisplayProvider();
                if (attribute.HasDecimalPlaces)
                    settings.DecimalPlaces = attribute.DecimalPlaces;
                settings.DecimalPlacesMember = resolver.CheckProperty(descriptor, attribute.DecimalPlacesProperty, typeof(int), attribute, nameof(UINumericAttribute.DecimalPlacesProperty));

                if (attribute.Minimum != null)
                    settings.Minimum = attribute.Minimum;
                settings.MinimumMember = resolver.CheckProperty(descriptor, attribute.MinimumProperty, propertyType, attribute, nameof(UINumericAttribute.MinimumProperty));
                if (attribute.Maximum != null)
                    settings.Maximum = attribute.Maximum;
                settings.MaximumMember = resolver.CheckProperty(descriptor, attribute.MaximumProperty, propertyType, attribute, nameof(UINumericAttribute.MaximumProperty));

                settings.ViewType = attribute.ViewType;
            }


            // A RangeAttribute is used only when the attribute is absent or sets neither bound,
            // and only if both limits convert to decimal. For example, [Range(1, 10)] on an int
            // gives 1M and 10M; if either conversion fails, the type-derived bounds remain.
            if (attribute?.Minimum == null && attribute?.Maximum == null)
            {
                var rangeAttribute = descriptor.GetAttribute<RangeAttribute>();
                if (rangeAttribute != null && DataHelper.TryChangeType(rangeAttribute.Minimum, out decimal minValue) && DataHelper.TryChangeType(rangeAttribute.Maximum, out decimal maxValue))
                {
                    settings.Minimum = minValue;
                    settings.Maximum = maxValue;
                }
            }

            // Guess
            if (!settings.HasUnit && attribute?.UnitProperty == null)
                settings.UnitMember = resolver.GetRelatedProperty(descriptor, resolver.GetSuffixForNumericUnit(), false, typeof(string));
            // Each guess runs only where the attribute named no property. The decimal-places guess
            // also needs the attribute to be absent or its DecimalPlaces to be -1, and each bound
            // guess needs the matching fixed bound to be null.
            if ((attribute?.DecimalPlaces ?? -1) == -1 && attribute?.DecimalPlacesProperty == null)
                settings.DecimalPlacesMember = resolver.GetRelatedProperty(descriptor, resolver.GetSuffixForNumericDecimalPlaces(), false, typeof(int));
            if (attribute?.Minimum == null && attribute?.MinimumProperty == null)
                settings.MinimumMember = resolver.GetRelatedProperty(descriptor, resolver.GetSuffixForNumericMinimum(), false, propertyType);
            if (attribute?.Maximum == null && attribute?.MaximumProperty == null)
                settings.MaximumMember = resolver.GetRelatedProperty(descriptor, resolver.GetSuffixForNumericMaximum(), false, propertyType);

            return settings;
        }

        /// <summary>
        /// Lists the eleven primitive numeric types: signed and unsigned integers of each width,
        /// plus float, double and decimal.
        /// </summary>
        public override IList<Type> ValueTypes { get; } = new[] { typeof(sbyte), typeof(byte), typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal) };
    }
}
