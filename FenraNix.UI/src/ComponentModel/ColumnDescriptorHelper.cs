/*
 * Derives default grid presentation for a column (icon, alignment and pixel width) from its type,
 * display type and attributes, and turns cell values into display text. Each default picker tests
 * its conditions in a fixed order, so the first matching rule decides. Format tries a caller's
 * format string first, as a composite pattern and then as an IFormattable specifier. If neither
 * applies, it falls back to per-type defaults, and FormatNumeric supplies the platform's default
 * decimal places for floating-point values. The private TimeSpanFormat wrapper lets Format address
 * the total days, hours, minutes or seconds of a TimeSpan.
 */
using System;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components.Styles;
using FenraNix.UI.Resources;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    internal static class ColumnDescriptorHelper
    {
        public const string ToStringColumnName = "ToString()";
        public const string IndexerColumnName = "this[]";

        /// <summary>
        /// Order matters: a column with nested columns gets the foreign-key icon whatever its type,
        /// and an ID or KEY display name wins over the type checks. Reading column.Descriptor can
        /// run the lazy creator of ColumnDescriptorInfo. The type tests use column.Type as
        /// declared, without unwrapping Nullable.
        /// </summary>
        public static object GetColumnIcon(ColumnDescriptorInfo column, bool hasNestedColumns)
        {
            if (hasNestedColumns)
                return InternalIcons.ForeignKey;

            if (string.Equals(column.DisplayName, "ID", StringComparison.OrdinalIgnoreCase) || string.Equals(column.DisplayName, "KEY", StringComparison.OrdinalIgnoreCase))
                return InternalIcons.PrimaryKey;

            if (column.Descriptor.DisplayType == UIColumnDisplayType.Icon)
                return InternalIcons.IconType;

            var type = column.Type;
            if (type == typeof(string))
                return InternalIcons.StringType;

            if (type == typeof(bool))
                return InternalIcons.BooleanType;

            if (type.IsNumericType())
                return InternalIcons.NumericType;

            // DateTime and TimeSpan share the numeric icon.
            if (type.In(typeof(DateTime), typeof(TimeSpan)))
                return InternalIcons.NumericType;

            return InternalIcons.UnknownType;
        }

        /// <summary>
        /// Nullable types are unwrapped first, so int? aligns like int. Enums are excluded before
        /// the numeric test and fall to left alignment. A first UIDataTypeAttribute that is a
        /// UINumericAttribute forces right alignment for any type.
        /// </summary>
        public static UIAlignment GetDefaultAlignment(IColumnDescriptor column)
        {
            var type = Nullable.GetUnderlyingType(column.Type) ?? column.Type;
            if ((!type.IsEnum && type.IsNumericType()) || type == typeof(TimeSpan) || column.Attributes.FirstOfTypeOrDefault<UIDataTypeAttribute>() is UINumericAttribute)
                return UIAlignment.Right;

            if (type == typeof(DateTime))
                return UIAlignment.Center;

            return UIAlignment.Left;
        }

        internal static int GetDefaultColumnWidth(this IColumnDescriptor column) => GetDefaultColumnWidth(column, column.Attributes.FirstOfTypeOrDefault<UIListColumnAttribute>());
        /// <summary>
        /// An explicit layout size counts only when it is at least 23. A smaller size is ignored
        /// unless the column is a Key column, which then gets 23. Example: Size 10 on a non-key int
        /// column falls through to the type rules and yields 55. The enum test comes before the
        /// numeric one, so an enum gets 120 rather than a numeric width.
        /// </summary>
        internal static int GetDefaultColumnWidth(IColumnDescriptor column, UIListColumnAttribute layout)
        {
            if (layout is not null)
            {
                if (layout.Size >= 23)
                    return layout.Size;

                if (layout.ColumnType == UIListColumnType.Key)
                    return 23;
            }

            var type = Nullable.GetUnderlyingType(column.Type) ?? column.Type;
            if (column.DisplayType == UIColumnDisplayType.Icon)
                return 22;
            if (type.IsEnum)
                return 120;
            if (type == typeof(bool))
                return 30;
            if (type.IsNumericType())
                return type.IsFloatNumericType() ? 105 : 55;
            if (type == typeof(TimeSpan))
                return 80;
            if (type == typeof(DateTime))
            {
                // Without a UIDateTimeAttribute the column is treated as full date and time and
                // gets 110.
                var dateTimeType = column.Attributes.FirstOfTypeOrDefault<UIDateTimeAttribute>()?.DateTimeType ?? UIDateTimeType.DateTime;
                return dateTimeType switch
                {
                    UIDateTimeType.Time => 70,
                    UIDateTimeType.Date => 80,
                    _ => 110,
                };
            }

            return 140;
        }

        public static string Format(object value, string displayFormat = null, bool throwException = false)
        {
            if (value is null)
                return null;

            var type = value.GetType();
            string result;

            if (!String.IsNullOrWhiteSpace(displayFormat))
            {
                var formatArg = value;
                // Wrapping a TimeSpan lets both format paths below send specifiers such as "th,N1"
                // through TimeSpanFormat.
                if (type == typeof(TimeSpan))
                    formatArg = new TimeSpanFormat((TimeSpan)value);

                // A string containing both braces is taken as a composite pattern with the value
                // as its only argument, e.g. "{0:N2} kg".
                if (displayFormat.Contains('{') && displayFormat.Contains('}'))
                {
                    // If formatting throws and throwException is false, the exception is swallowed
                    // and the same string is tried next as a plain specifier. With throwException
                    // set, it propagates to the caller.
                    try
                    {
                        return result = String.Format(displayFormat, formatArg);
                    }
                    catch when (!throwException)
                    {
                    }
                }

                // Here the whole string is a specifier passed with a null provider, so the current
                // culture applies. A value that is not IFormattable skips to the defaults below,
                // and its format string is ignored.
                if (formatArg is IFormattable formattable)
                {
                    try
                    {
                        return result = formattable.ToString(displayFormat, null);
                    }
                    catch when (!throwException)
                    {
                    }
                }
            }

            // Defaults: floating-point values use FormatNumeric with default decimals, DateTime
            // becomes short date plus short time, TimeSpan is cut to minute precision, and
            // anything else uses its own ToString.
            if (type.IsFloatNumericType())
                return result = FormatNumeric(value, null, null);

            if (type == typeof(DateTime))
                return result = $"{(DateTime)value:d} {(DateTime)value:t}";

            if (type == typeof(TimeSpan))
                return result = ((TimeSpan)value).ToString(UITimeSpanPrecision.Minutes);

            return result = value.ToString();
        }

        /// <summary>
        /// Floating-point values get the N pattern in the current culture, with decimalPlaces
        /// falling back to UIPlatformSettings.Current.DefaultDecimalPlaces. Other values ignore
        /// decimalPlaces and use ToString. Example: 1234.5 with 2 places and unit " kg " gives
        /// "1,234.50 kg" under an English culture, because the unit is trimmed and joined with one
        /// space.
        /// </summary>
        public static string FormatNumeric(object value, int? decimalPlaces, string unit)
        {
            if (value == null)
                return null;

            var type = value.GetType();
            string result;
            if (type.IsFloatNumericType())
            {
                decimalPlaces ??= UIPlatformSettings.Current.DefaultDecimalPlaces;

                if (value is double d)
                    result = d.ToString($"N{decimalPlaces}", System.Globalization.CultureInfo.CurrentCulture);
                else if (value is float f)
                    result = f.ToString($"N{decimalPlaces}", System.Globalization.CultureInfo.CurrentCulture);
                else result = ((decimal)value).ToString($"N{decimalPlaces}", System.Globalization.CultureInfo.CurrentCulture);
            }
            else result = value.ToString();

            if (!String.IsNullOrEmpty(unit))
                result += " " + unit.Trim();
            return result;
        }

        /// <summary>
        /// Works in two modes. A cell style overrides the cell with each of its values that is set.
        /// A plain row style only fills the font and colors the cell still has at default, so the
        /// cell's own values win. rowStyle is dereferenced in the else branch and so must not be
        /// null.
        /// </summary>
        public static void MergeCellWithStyle(UICell cell, IGridRowStyle rowStyle)
        {
            if (rowStyle is IGridCellStyle style)
            {
                if (style.CustomCaption)
                    cell.Caption = style.Caption;
                if (!String.IsNullOrEmpty(style.Hyperlink))
                    cell.Link = style.Hyperlink;
                if (style.Icon is not null)
                    cell.Icon = style.Icon;
                if (style.Alignment.HasValue)
                    cell.Alignment = style.Alignment;

                if (!style.Font.IsDefault)
                    cell.Font = style.Font;

                if (!style.ForeColor.IsDefault)
                    cell.Color = style.ForeColor;
                if (!style.BackColor.IsDefault)
                    cell.BackgroundColor = style.BackColor;
            }
            else
            {
                if (cell.Font.IsDefault)
                    cell.Font = rowStyle.Font;
                if (cell.Color.IsDefault)
                    cell.Color = rowStyle.ForeColor;
                if (cell.BackgroundColor.IsDefault)
                    cell.BackgroundColor = rowStyle.BackColor;
            }
        }

        /// <summary>
        /// Compares Value and every visual property. Two null cells are equal, one null is not.
        /// Component is not compared, so cells from different rows that look the same compare
        /// equal.
        /// </summary>
        public static bool EqualsCells(UICell cell, UICell other)
        {
            if (cell == null)
                return other == null;
            if (other == null)
                return false;

            return Equals(cell.Value, other.Value)
                && cell.Caption == other.Caption
                && Equals(cell.Link, other.Link)
                && Equals(cell.Icon, other.Icon)
                && Equals(cell.Image, other.Image)
                && cell.Font.Equals(other.Font)
                && cell.Color.Equals(other.Color)
                && cell.BackgroundColor.Equals(other.BackgroundColor)
                && cell.Alignment == other.Alignment
                && cell.VerticalAlignment == other.VerticalAlignment;
        }

        /// <summary>
        /// Formats of the form t plus d, h, m or s pick the TimeSpan's total days, hours, minutes
        /// or seconds as a double. "th" or any three-character variant goes through FormatNumeric
        /// with default decimals. A comma in third place applies the rest as a number format, so 90
        /// minutes with "th,N1" formats 1.5 with "N1". Every other format, including t with another
        /// letter, is handed to TimeSpan's own ToString.
        /// </summary>
        private class TimeSpanFormat(TimeSpan value) : IFormattable
        {
            public string ToString(string format, IFormatProvider formatProvider)
            {
                if (format?.Length >= 2 && format.StartsWith("t"))
                {
                    double v;
                    switch (format[1])
                    {
                        case 'd':
                            v = value.TotalDays;
                            break;
                        case 'h':
                            v = value.TotalHours;
                            break;
                        case 'm':
                            v = value.TotalMinutes;
                            break;
                        case 's':
                            v = value.TotalSeconds;
                            break;

                        default:
                            return value.ToString(format, formatProvider);
                    }

                    return format.Length > 3
                        ? format[2] == ','
                            ? v.ToString(format[3..], formatProvider)
                            : value.ToString(format, formatProvider)
                        : FormatNumeric(v, null, null);
                }

                return value.ToString(format, formatProvider);
            }
        }
    }
}
