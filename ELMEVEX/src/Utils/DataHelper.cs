/*
 * Converts between untyped values, text and runtime types, with a few string helpers and clamping
 * overloads. TryParse is the core for text: it unwraps nullables, reads enums, then uses a
 * TypeCode switch, then Guid, TimeSpan and DateTimeOffset, then a TypeConverter or a public static
 * Parse(string). TryChangeType handles any object: null and DBNull become the type's default,
 * strings go to TryParse, values become strings through ToString(object), and other values go
 * through Convert or TypeConverters. Parse, ChangeType and the Default variants wrap these two,
 * either throwing or returning a fallback. Number text is tried in the invariant culture before
 * the current one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace ELMEVEX.Utils
{
    /// <summary>
    /// Conversions between values, strings and types, and small text helpers.
    /// Strings are read and written in the invariant culture first, then in the current culture.
    /// </summary>
    public static class DataHelper
    {
        #region Constants
        /// <summary>Boxed <c>true</c>.</summary>
        public static readonly object True = true;
        /// <summary>Boxed <c>false</c>.</summary>
        public static readonly object False = false;
        #endregion

        #region Texts
        /// <summary>
        /// Returns the first value that is neither null nor empty, or null.
        /// </summary>
        public static string FirstNotNullOrEmpty(params string[] values)
        {
            // A null array gives null through ?. rather than throwing, and nulls and empty strings
            // are skipped, so ("", null, "a") gives "a".
            return values?.FirstOrDefault(x => !string.IsNullOrEmpty(x));
        }

        /// <inheritdoc cref="FirstNotNullOrEmpty(string[])"/>
        public static string FirstNotNullOrEmpty(this IEnumerable<string> values)
        {
            return values?.FirstOrDefault(x => !string.IsNullOrEmpty(x));
        }

        /// <summary>
        /// Returns the first value that is neither null, empty nor white space, or null.
        /// </summary>
        public static string FirstNotNullOrEmptyWhiteSpace(params string[] values)
        {
            // Entries that are only white space are skipped as well, so (" ", "b") gives "b".
            return values?.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x));
        }

        /// <summary>
        /// Joins the values that are neither null nor empty; null when there is none.
        /// </summary>
        public static string JoinWithoutNullOrEmpty(string separator, params string[] values)
        {
            return JoinWithoutNullOrEmpty(separator, (IEnumerable<string>)values);
        }

        /// <inheritdoc cref="JoinWithoutNullOrEmpty(string, string[])"/>
        public static string JoinWithoutNullOrEmpty(string separator, IEnumerable<string> values)
        {
            // Nulls and empty entries are dropped before joining, so separator "," with ("a", "",
            // "b") gives "a,b" and no doubled separator.
            var parts = values?.Where(x => !string.IsNullOrEmpty(x)).ToList();
            // Both a null sequence and one with nothing left give null, not an empty string.
            return parts == null || parts.Count == 0 ? null : string.Join(separator, parts);
        }

        /// <summary>
        /// Writes a value as text in the invariant culture (dates as yyyy-MM-dd HH:mm:ss[.fffffff]); null stays null.
        /// </summary>
        public static string ToString(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case string s:
                    return s;
                case DateTime dt:
                    // With FFFFFFF, trailing zero digits are dropped, and so is the dot when the
                    // fraction is zero. A value with no fractional seconds ends at the seconds,
                    // and half a second ends in ".5".
                    return dt.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
                case IFormattable f:
                    // Numbers and other IFormattable values use the invariant culture, so the
                    // decimal separator is always "." whatever the current culture.
                    return f.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// <see cref="object.ToString"/> of a value that may be null; null gives <paramref name="defaultValue"/>.
        /// </summary>
        public static string ToStringDefault(this object value, string defaultValue = null)
        {
            // This uses the value's own ToString rather than ToString(object), so numbers follow
            // the current culture here.
            return value?.ToString() ?? defaultValue;
        }
        #endregion

        #region Types
        /// <summary>
        /// True for null and <see cref="DBNull"/>.
        /// </summary>
        public static bool IsNull(object value)
        {
            // DBNull counts as null, so database nulls convert the same way null does in
            // TryChangeType.
            return value == null || value is DBNull;
        }

        /// <summary>
        /// The <see cref="TypeCode"/> of a type, of the underlying type for nullables; Empty for null.
        /// </summary>
        public static TypeCode GetTypeCode(this Type type)
        {
            if (type == null)
                return TypeCode.Empty;
            // Nullable<int> gives Int32, and an enum gives the code of its underlying integer
            // type, because Type.GetTypeCode reports enums that way.
            return Type.GetTypeCode(Nullable.GetUnderlyingType(type) ?? type);
        }

        private static object GetDefault(Type type)
        {
            // Non-nullable value types get their zero instance (0, false, an all-default struct).
            // Reference types and nullables get null.
            return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
        }
        #endregion

        #region ValueToRange
        /// <summary>
        /// Min is tested first. If min &gt; max, values below min give min and all others give max:
        /// with min 5 and max 3, 4 gives 5 and 10 gives 3. For float and double, NaN fails both
        /// comparisons and is returned unchanged.
        /// </summary>
        public static int ValueToRange(int value, int min, int max) => value < min ? min : (value > max ? max : value);
        public static long ValueToRange(long value, long min, long max) => value < min ? min : (value > max ? max : value);
        public static float ValueToRange(float value, float min, float max) => value < min ? min : (value > max ? max : value);
        public static double ValueToRange(double value, double min, double max) => value < min ? min : (value > max ? max : value);
        public static decimal ValueToRange(decimal value, decimal min, decimal max) => value < min ? min : (value > max ? max : value);
        #endregion

        #region Parse
        /// <summary>
        /// Reads <paramref name="value"/> as <paramref name="type"/>; throws <see cref="FormatException"/> when it can not.
        /// </summary>
        public static object Parse(string value, Type type)
        {
            if (TryParse(value, type, out object result))
                return result;
            throw new FormatException("Can not parse '" + value + "' as " + type.Name + ".");
        }

        /// <inheritdoc cref="Parse(string, Type)"/>
        public static T Parse<T>(string value)
        {
            // When T is nullable, a null result from blank text unboxes to a null T.
            return (T)Parse(value, typeof(T));
        }

        public static bool TryParse<T>(this string value, out T result)
        {
            if (TryParse(value, typeof(T), out object obj))
            {
                result = (T)obj;
                return true;
            }
            // On failure the out value is default(T), never a partial result.
            result = default(T);
            return false;
        }

        /// <summary>
        /// Reads <paramref name="value"/> as <paramref name="type"/>: string, nullable (empty text is null), enum (name or number),
        /// bool, numbers, dates, Guid, TimeSpan, types with a TypeConverter or a static Parse(string).
        /// </summary>
        public static bool TryParse(string value, Type type, out object result)
        {
            // Only the type is required. A null value is handled below.
            Guard.ArgumentNotNull(type, nameof(type));

            result = null;
            // String and object targets take the text as it is, even null or untrimmed.
            if (type == typeof(string) || type == typeof(object))
            {
                result = value;
                return true;
            }

            var underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                // For a nullable target, null, empty or blank text succeeds with a null result.
                // Other text is then parsed as the underlying type.
                if (string.IsNullOrWhiteSpace(value))
                    return true;
                type = underlying;
            }
            // A null value with a non-nullable target fails.
            if (value == null)
                return false;

            // Text is trimmed for every case below except Char, so " 42 " reads as 42.
            var text = value.Trim();
            if (type.IsEnum)
            {
                // Numeric text is tried first, and Enum.ToObject does not check for a defined
                // member, so "99" succeeds even when no member has that value.
                if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long number))
                {
                    result = Enum.ToObject(type, number);
                    return true;
                }
                // Names match case-insensitively, and Enum.TryParse also accepts comma-separated
                // names for flag enums.
                return Enum.TryParse(type, text, true, out result);
            }

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    // bool.TryParse accepts "true"/"false" in any case. "1" and "0" are accepted
                    // too, and anything else such as "yes" fails.
                    if (bool.TryParse(text, out bool b)) { result = b; return true; }
                    if (text == "1") { result = true; return true; }
                    if (text == "0") { result = false; return true; }
                    return false;
                case TypeCode.Char:
                    // Char checks the untrimmed value and needs exactly one character, so " "
                    // gives a space and " a" fails.
                    if (value.Length == 1) { result = value[0]; return true; }
                    return false;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    // Integer style allows a sign and surrounding white space but no decimal point
                    // or group separators, so "1.5" fails for Int32.
                    return TryParseNumber(text, type, NumberStyles.Integer, out result);
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    // Float style adds a decimal point and an exponent but still no group
                    // separators.
                    return TryParseNumber(text, type, NumberStyles.Float, out result);
                case TypeCode.DateTime:
                    // Invariant culture first, current culture as the fallback.
                    if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt)
                        || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
                    {
                        result = dt;
                        return true;
                    }
                    return false;
            }

            if (type == typeof(Guid))
            {
                if (Guid.TryParse(text, out Guid g)) { result = g; return true; }
                return false;
            }
            if (type == typeof(TimeSpan))
            {
                // TimeSpan and DateTimeOffset use only the invariant culture. Unlike DateTime,
                // they have no current-culture retry.
                if (TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out TimeSpan ts)) { result = ts; return true; }
                return false;
            }
            if (type == typeof(DateTimeOffset))
            {
                if (DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTimeOffset dto)) { result = dto; return true; }
                return false;
            }

            try
            {
                var converter = TypeDescriptor.GetConverter(type);
                // The plain TypeConverter returned for types with no registered converter is
                // skipped, so such types fall through to the Parse lookup.
                if (converter != null && converter.GetType() != typeof(TypeConverter) && converter.CanConvertFrom(typeof(string)))
                {
                    result = converter.ConvertFromInvariantString(text);
                    // A converter or Parse method that returns null counts as failure.
                    return result != null;
                }

                var parse = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
                // The public static Parse(string) must return something assignable to the type. A
                // Parse returning an unrelated type is ignored.
                if (parse != null && type.IsAssignableFrom(parse.ReturnType))
                {
                    result = parse.Invoke(null, new object[] { text });
                    return result != null;
                }
            }
            catch (Exception)
            {
                // Any exception from the converter or the reflected Parse becomes a plain false
                // result. Reflection wraps Parse errors in TargetInvocationException, which is
                // caught here too.
                result = null;
            }
            return false;
        }

        /// <summary>
        /// Decimal parsing decides whether text is numeric in each culture. Double and float are
        /// then reparsed natively to keep their own precision. Integer types go through
        /// Convert.ChangeType from decimal, so "300" as Byte overflows and returns false at once,
        /// without trying the current culture.
        /// </summary>
        private static bool TryParseNumber(string text, Type type, NumberStyles styles, out object result)
        {
            foreach (var culture in new[] { CultureInfo.InvariantCulture, CultureInfo.CurrentCulture })
            {
                if (decimal.TryParse(text, styles, culture, out decimal d))
                {
                    try
                    {
                        if (type == typeof(double) && double.TryParse(text, styles, culture, out double dbl))
                            result = dbl;
                        else if (type == typeof(float) && float.TryParse(text, styles, culture, out float f))
                            result = f;
                        else
                            result = Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
                        return true;
                    }
                    catch (OverflowException)
                    {
                        result = null;
                        return false;
                    }
                }
                // Only double gets this fallback, for text beyond decimal's range: "1e300" fails
                // as decimal but succeeds here.
                if (type == typeof(double) && double.TryParse(text, styles, culture, out double big))
                {
                    result = big;
                    return true;
                }
            }
            result = null;
            return false;
        }

        public static T TryParseDefault<T>(this string value, T defaultValue = default(T))
        {
            // The fallback is used only when parsing fails. Blank text for a nullable T succeeds
            // with null rather than returning defaultValue.
            return TryParse(value, out T result) ? result : defaultValue;
        }

        public static object TryParseDefault(string value, Type type, object defaultValue)
        {
            return TryParse(value, type, out object result) ? result : defaultValue;
        }
        #endregion

        #region ChangeType
        /// <summary>
        /// Converts <paramref name="value"/> to <paramref name="type"/>; throws <see cref="InvalidCastException"/> when it can not.
        /// </summary>
        public static object ChangeType(object value, Type type)
        {
            if (TryChangeType(value, type, out object result))
                return result;
            // The message names the source type, or "null" when there is no value.
            throw new InvalidCastException("Can not convert " + (value?.GetType().Name ?? "null") + " to " + type.Name + ".");
        }

        /// <inheritdoc cref="ChangeType(object, Type)"/>
        public static T ChangeType<T>(object value)
        {
            return (T)ChangeType(value, typeof(T));
        }

        public static bool TryChangeType<T>(object value, out T result)
        {
            if (TryChangeType(value, typeof(T), out object obj))
            {
                result = (T)obj;
                return true;
            }
            result = default(T);
            return false;
        }

        /// <summary>
        /// Converts <paramref name="value"/> to <paramref name="type"/>: null/DBNull to the default, instances as they are,
        /// strings through <see cref="TryParse(string, Type, out object)"/>, enums from numbers, numbers and other
        /// IConvertible values through <see cref="Convert"/>, anything to string through <see cref="ToString(object)"/>.
        /// </summary>
        public static bool TryChangeType(object value, Type type, out object result)
        {
            Guard.ArgumentNotNull(type, nameof(type));

            result = null;
            if (IsNull(value))
            {
                result = GetDefault(type);
                // The zero value is still put in result, but the call reports false for
                // non-nullable value types. For example, null to int gives false with result 0.
                return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            }
            if (type.IsInstanceOfType(value))
            {
                // Values that already fit are returned as the same reference, not copied.
                result = value;
                return true;
            }
            if (type == typeof(string))
            {
                // Any value can become a string, using the invariant format of ToString(object).
                result = ToString(value);
                return true;
            }
            if (value is string text)
                return TryParse(text, type, out result);

            // The nullable wrapper is unwrapped here, because a boxed int is an instance of int
            // but not of int?. Boxed int then converts straight to int?.
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
            {
                result = value;
                return true;
            }
            // Only the cast, format, overflow, not-supported and argument exceptions listed in the
            // catch become false. Others propagate to the caller.
            try
            {
                if (target.IsEnum)
                {
                    if (value is Enum || value is IConvertible)
                    {
                        // Enum targets go through their underlying integer type. A long 2 for an
                        // int-based enum becomes Int32 2 and then that member. A value too large
                        // for the underlying type overflows and is caught.
                        result = Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
                        return true;
                    }
                    return false;
                }
                if (value is Enum && Type.GetTypeCode(target) != TypeCode.Object)
                {
                    // An enum source reaches primitive targets through its own underlying integer,
                    // so a member with value 3 converts to double 3.0.
                    result = Convert.ChangeType(Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture), target, CultureInfo.InvariantCulture);
                    return true;
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    result = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                    return true;
                }
                // The target type's converter is asked first, then the source type's converter.
                var converter = TypeDescriptor.GetConverter(target);
                if (converter != null && converter.CanConvertFrom(value.GetType()))
                {
                    result = converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
                    return true;
                }
                converter = TypeDescriptor.GetConverter(value.GetType());
                if (converter != null && converter.CanConvertTo(target))
                {
                    result = converter.ConvertTo(null, CultureInfo.InvariantCulture, value, target);
                    return true;
                }
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is NotSupportedException || ex is ArgumentException)
            {
            }
            // Failure always leaves a null result.
            result = null;
            return false;
        }

        public static T TryChangeTypeDefault<T>(this object value, T defaultValue = default(T))
        {
            // Unlike the generic TryChangeType, this returns defaultValue, not default(T),
            // whenever the conversion fails.
            return TryChangeType(value, out T result) ? result : defaultValue;
        }

        /// <summary>
        /// The value changed to <paramref name="type"/>, null when it can't be (this overload keeps the two-argument call off the generic one).
        /// </summary>
        public static object TryChangeTypeDefault(this object value, Type type)
        {
            return TryChangeTypeDefault(value, type, null);
        }

        /// <summary>
        /// The fallback replaces even the zero value from GetDefault: null to int with fallback 7
        /// gives 7.
        /// </summary>
        public static object TryChangeTypeDefault(this object value, Type type, object defaultValue = null)
        {
            return TryChangeType(value, type, out object result) ? result : defaultValue;
        }
        #endregion
    }
}
