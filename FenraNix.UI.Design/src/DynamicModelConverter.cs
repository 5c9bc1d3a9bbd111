/*
 * Type converter attached to DynamicDataRow. It wraps a DataRowView into a DynamicDataRow and
 * unwraps it back. Any other source or target type falls through to the base TypeConverter
 * behaviour.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;

namespace FenraNix.UI.Design
{
    internal class DynamicModelConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(DataRowView))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is DataRowView row)
                return new DynamicDataRow(row);

            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(DataRowView))
                return true;

            return base.CanConvertTo(context, destinationType);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Unwrapping happens only when the value really is a DynamicDataRow; any other value
            // goes to the base conversion, even when the target is DataRowView.
            if (destinationType == typeof(DataRowView) && value is DynamicDataRow dr)
                return dr.DataRowView;

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
