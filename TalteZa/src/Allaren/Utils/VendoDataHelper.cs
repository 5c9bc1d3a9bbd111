using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ELMEVEX;

namespace Allaren.Utils
{
    /// <summary>
    /// Contains methods to work with data.
    /// </summary>
    public static class VendoDataHelper
    {
        /// <summary>
        /// <para>Gets a value indicating whether specified value is <see cref="DBNull.Value"/> or null.</para>
        /// </summary>
        /// <param name="value">The checking object.</param>
        /// <returns><see langword="true"/> if the specified value is null or <see cref="DBNull.Value"/>; otherwise <see langword="false"/>.</returns>
        public static bool IsNull(object value) => value == null || value is DBNull;
        /// <summary>
        /// <para>Gets a value indicating whether specified value is equals to default (<see langword="null"/> or 0).</para>
        /// </summary>
        /// <param name="value">The checking object.</param>
        /// <returns><see langword="true"/> if the specified value is null, <see cref="DBNull.Value"/> or 0; otherwise <see langword="false"/>.</returns>
        public static bool IsDefault<T>(T value) => EqualityComparer<T>.Default.Equals(value, default);
        /// <summary>
        /// <para>Gets a value indicating whether specified value is equals to default or empty (null, DBNull, 0, empty string, empty collection or enumerator supporter by foreach).</para>
        /// </summary>
        /// <param name="value">The checking object.</param>
        /// <returns>
        /// <see langword="true"/> if the specified value is null, <see cref="DBNull.Value"/>, 0, empty string, empty collection 
        /// or enumerator supporter by foreach; otherwise <see langword="false"/>.
        /// </returns>
        public static bool IsDefaultOrEmpty<T>(T value)
        {
            if (IsDefault(value))
                return true;

            if (value is string)
                return string.IsNullOrEmpty(value as string);

            if (value is ICollection)
                return (value as ICollection).Count == 0;

            if (value is IEnumerable)
            {
                var enumerable = (IEnumerable)value;
                var e = enumerable.GetEnumerator();

                using (e as IDisposable)
                {
                    return !e.MoveNext();
                }
            }

            return false;
        }
        /// <summary>
        /// <para>Converts the value of specified value to its equivalent string representation using invariant culture.</para>
        /// </summary>
        /// <param name="value">The value to convert or <see langword="null"/>.</param>
        /// <returns>The string representation of value or <see langword="null"/>.</returns>
        public static string ToString(object value)
        {
            if (value is null)
                return null;

            if (value is string)
                return (string)value;

            if (Nullable.GetUnderlyingType(value.GetType()) != null)
            {
                if (!((dynamic)value).HasValue)
                    return null;

                value = ((dynamic)value).Value;
            }

            if (value is bool)
                return DataHelper.ToString(value);
            if (value is DateTime)
                return DataHelper.ToString(value);
            if (value is TimeSpan)
                return ToString((TimeSpan)value);
            if (value is IEnumerable)
                return JoinWithoutNullOrEmpty(",", ((IEnumerable)value).Cast<object>().Select(ToString));

            return DataHelper.ToString(value);
        }

        public static bool IsSubclassOfRawGeneric(Type generic, Type toCheck, out Type baseType)
        {
            var stack = new Stack<Type>();
            stack.Push(toCheck);
            while (stack.Count > 0)
            {
                toCheck = stack.Pop();
                var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
                if (generic == cur)
                {
                    baseType = toCheck;
                    return true;
                }

                if (toCheck.BaseType != null && toCheck.BaseType != typeof(object))
                    stack.Push(toCheck.BaseType);
                foreach (var @interface in toCheck.GetInterfaces())
                {
                    stack.Push(@interface);
                }
            }

            baseType = null;
            return false;
        }

        /// <summary>
        /// Converts the value of specified object to an instance of specified type.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="value">The value to convert.</param>
        /// <returns>A new T that is equivalent to specified value.</returns>
        /// <exception cref="ArgumentException">The specified type has no public parameterless constructor.</exception>
        /// <exception cref="DataConversionException">Convert impossible.</exception>
        public static T ChangeType<T>(object value)
        {
            return DataHelper.ChangeType<T>(value);
        }
        /// <summary>
        /// Converts the value of specified object to an instance of specified type.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="destinationType">The target type.</param>
        /// <returns>A <see cref="Object"/> of destination type that is equivalent to specified value.</returns>
        /// <exception cref="ArgumentException">The specified type has no public parameterless constructor.</exception>
        /// <exception cref="DataConversionException">Convert impossible.</exception>
        public static object ChangeType(object value, Type destinationType)
        {
            return DataHelper.ChangeType(value, destinationType);
        }
        /// <summary>
        /// Attempts to convert the value of specified object to an instance of specified type.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="value">The value to convert.</param>
        /// <param name="result">When this method returns, contains result object that is equivalent to specified value.</param>
        /// <returns>
        /// <para><see langword="true"/> if convert successfully; otherwise <see langword="false"/>.</para>
        /// <para>No exception is thrown.</para>
        /// </returns>
        /// <exception cref="ArgumentException">The specified type has no public parameterless constructor.</exception>
        public static bool TryChangeType<T>(object value, out T result)
        {
            return DataHelper.TryChangeType(value, out result);
        }
        /// <summary>
        /// Attempts to convert the value of specified object to an instance of specified type.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="destinationType">The target type.</param>
        /// <param name="result">When this method returns, contains result object that is equivalent to specified value.</param>
        /// <returns>
        /// <para><see langword="true"/> if convert successfully; otherwise <see langword="false"/>.</para>
        /// <para>No exception is thrown.</para>
        /// </returns>
        /// <exception cref="ArgumentException">The specified type has no public parameterless constructor.</exception>
        public static bool TryChangeType(object value, Type destinationType, out object result)
        {
            return DataHelper.TryChangeType(value, destinationType, out result);
        }
        /// <summary>
        /// Attempts to convert the value of specified object to an instance of specified type. Returns default value when convert fails.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="value">The value to convert.</param>
        /// <param name="defaultValue">The default value for result in case of convert failure.</param>
        /// <returns>
        /// <para>A new T that is equivalent to specified value or defaultValue.</para>
        /// <para>No exception is thrown.</para>
        /// </returns>
        /// <exception cref="ArgumentException">The specified type has no public parameterless constructor.</exception>
        public static T TryChangeTypeDefault<T>(object value, T defaultValue = default)
        {
            return DataHelper.TryChangeTypeDefault(value, defaultValue);
        }
        /// <summary>
        /// Attempts to convert the value of specified object to an instance of specified type. Returns default value when convert fails.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="destinationType">The target type.</param>
        /// <param name="defaultValue">The default value for result in case of convert failure.</param>
        /// <returns>
        /// <para>A <see cref="Object"/> of destination type that is equivalent to specified value or defaultValue.</para>
        /// <para>No exception is thrown.</para>
        /// </returns>
        /// <exception cref="ArgumentException">The specified type has no public parameterless constructor.</exception>
        public static object TryChangeCustomTypeDefault(object value, Type destinationType, object defaultValue)
        {
            return DataHelper.TryChangeTypeDefault(value, destinationType, defaultValue);
        }

        /// <summary>
        /// Parses the specified <see cref="string"/> to an instance of specified type using invariant culture.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="value">The <see cref="string"/> to parse.</param>
        /// <returns>A new T that is equivalent to specified value.</returns>
        /// <exception cref="ArgumentException">The specified type has no public parameterless constructor.</exception>
        /// <exception cref="DataConversionException">Convert impossible.</exception>
        public static T Parse<T>(string value)
        {
            return DataHelper.Parse<T>(value);
        }
        /// <summary>
        /// Parses the specified <see cref="string"/> to an instance of specified type using invariant culture.
        /// </summary>
        /// <param name="value">The <see cref="string"/> to parse.</param>
        /// <param name="destinationType">The target type.</param>
        /// <returns>A <see cref="Object"/> of destination type that is equivalent to specified value.</returns>
        /// <exception cref="ArgumentException">The specified type has no public parameterless constructor.</exception>
        /// <exception cref="DataConversionException">Convert impossible.</exception>
        public static object Parse(string value, Type destinationType)
        {
            return DataHelper.Parse(value, destinationType);
        }
        /// <summary>
        /// Attempts to parse the specified <see cref="string"/> to an instance of specified type using invariant culture.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="value">The <see cref="string"/> to parse.</param>
        /// <param name="result">When this method returns, contains result object that is equivalent to specified value.</param>
        /// <returns>
        /// <para><see langword="true"/> if parse successfully; otherwise <see langword="false"/>.</para>
        /// <para>No exception is thrown.</para>
        /// </returns>
        /// <exception cref="ArgumentException">The specified type has no public parameterless constructor.</exception>
        public static bool TryParse<T>(string value, out T result)
        {
            return DataHelper.TryParse(value, out result);
        }
        /// <summary>
        /// Attempts to parse the specified <see cref="string"/> to an instance of specified type using invariant culture.
        /// </summary>
        /// <param name="value">The <see cref="string"/> to parse.</param>
        /// <param name="type">The target type.</param>
        /// <param name="result">When this method returns, contains result object that is equivalent to specified value.</param>
        /// <returns>
        /// <para><see langword="true"/> if parse successfully; otherwise <see langword="false"/>.</para>
        /// <para>No exception is thrown.</para>
        /// </returns>
        /// <exception cref="ArgumentException">The specified type has no public parameterless constructor.</exception>
        public static bool TryParse(string value, Type type, out object result)
        {
            return DataHelper.TryParse(value, type, out result);
        }
        /// <summary>
        /// Attempts to parse the specified <see cref="string"/> to an instance of specified type using invariant culture.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="value">The <see cref="string"/> to parse.</param>
        /// <returns>
        /// <para>A new T that is equivalent to specified value or default.</para>
        /// <para>No exception is thrown.</para>
        /// </returns>
        /// <exception cref="ArgumentException">The specified type has no public parameterless constructor.</exception>
        public static T TryParseDefault<T>(string value)
        {
            return TryParseDefault<T>(value, default(T));
        }
        /// <summary>
        /// Attempts to parse the specified <see cref="string"/> to an instance of specified type using invariant culture.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="value">The <see cref="string"/> to parse.</param>
        /// <param name="defaultValue">The default value for result in case of parsing failure.</param>
        /// <returns>
        /// <para>A new T that is equivalent to specified value or defaultValue.</para>
        /// <para>No exception is thrown.</para>
        /// </returns>
        /// <exception cref="ArgumentException">The specified type has no public parameterless constructor.</exception>
        public static T TryParseDefault<T>(string value, T defaultValue)
        {
            return DataHelper.TryParseDefault(value, defaultValue);
        }
        /// <summary>
        /// Attempts to parse the specified <see cref="string"/> to an instance of specified type using invariant culture.
        /// </summary>
        /// <param name="value">The <see cref="string"/> to parse.</param>
        /// <param name="destinationType">The target type.</param>
        /// <param name="defaultValue">The default value for result in case of parsing failure.</param>
        /// <returns>
        /// <para>A <see cref="Object"/> of destination type that is equivalent to specified value or defaultValue.</para>
        /// <para>No exception is thrown.</para>
        /// </returns>
        /// <exception cref="ArgumentException">The specified type has no public parameterless constructor.</exception>
        public static object TryParseCustomDefault(string value, Type destinationType, object defaultValue = null)
        {
            return DataHelper.TryParseDefault(value, destinationType, defaultValue);
        }

        /// <summary>
        /// Compares two instances of <see cref="DateTime"/> on their converted to local time.
        /// </summary>
        public static int CompareDate(DateTime t1, DateTime t2) =>
            DateTime.Compare(t1.ToLocalTime(), t2.ToLocalTime());

        public static DateTime? Min(IEnumerable<DateTimeInterval?> items)
        {
            using (var enumerator = items.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                {
                    return null;
                }

                var firstValue = enumerator.Current;
                
                if (!firstValue.HasValue)
                {
                    return null;
                }

                var min = firstValue.Value.Start;

                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;

                    if (!current.HasValue)
                    {
                        return null;
                    }

                    if (current.Value.Start < min)
                    {
                        min = current.Value.Start;
                    }
                }

                return min;
            }
        }

        public static DateTime? Max(IEnumerable<DateTimeInterval?> items)
        {
            using (var enumerator = items.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                {
                    return null;
                }

                var firstValue = enumerator.Current;

                if (!firstValue.HasValue)
                {
                    return null;
                }

                var max = firstValue.Value.End;

                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;

                    if (!current.HasValue)
                    {
                        return null;
                    }

                    if (current.Value.End > max)
                    {
                         max = current.Value.End;
                    }
                }

                return max;
            }
        }

        public static DateTimeInterval? Union(IEnumerable<DateTimeInterval?> items)
        {
            using (var enumerator = items.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                {
                    return null;
                }

                var firstValue = enumerator.Current;

                if (!firstValue.HasValue)
                {
                    return null;
                }

                var start = firstValue.Value.Start;
                var end = firstValue.Value.End;

                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;

                    if (!current.HasValue)
                    {
                        return null;
                    }

                    start = Min(start, current.Value.Start);
                    end = Max(end, current.Value.End);
                }

                return new DateTimeInterval(start, end);
            }
        }

        /// <summary>
        /// Converts specified DateTime value to string using pattern [yyyy-MM-dd].
        /// </summary>
        /// <param name="dateTime">DateTime value to convert.</param>
        /// <returns>A DateTime value as string using pattern [yyyy-MM-dd].</returns>
        public static string ToDateString(DateTime dateTime) => dateTime.ToString("yyyy-MM-dd");
        public static string ToString(TimeSpan value) => ((int)value.TotalMinutes).ToString();

        public static string FirstNotNullOrEmpty(params string[] values) => FirstNotNullOrEmpty((IEnumerable<string>)values);
        public static string FirstNotNullOrEmpty(IEnumerable<string> values)
        {
            VendoGuard.ArgumentNotNull(values, nameof(values));
            return values.FirstOrDefault(item => !string.IsNullOrEmpty(item));
        }

        public static string FirstNotNullOrEmptyWhiteSpace(params string[] values) => FirstNotNullOrEmptyWhiteSpace((IEnumerable<string>)values);
        public static string FirstNotNullOrEmptyWhiteSpace(IEnumerable<string> values)
        {
            VendoGuard.ArgumentNotNull(values, nameof(values));
            return values.FirstOrDefault(item => !string.IsNullOrWhiteSpace(item));
        }

        public static string JoinWithoutNullOrEmpty(string separator, params string[] values) => JoinWithoutNullOrEmpty(separator, (IEnumerable<string>)values);
        public static string JoinWithoutNullOrEmpty(string separator, IEnumerable<string> values)
        {
            var sb = new StringBuilder();
            foreach (var value in values)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (sb.Length > 0)
                        sb.Append(separator);
                    sb.Append(value);
                }
            }

            return sb.ToString();
        }

        public static T Max<T>(params T[] values) where T : IComparable<T> => Max((IEnumerable<T>)values);
        public static T Max<T>(IEnumerable<T> values) where T : IComparable<T>
        {
            VendoGuard.ArgumentNotNull(values, nameof(values));

            using (var e = values.GetEnumerator())
            {
                if (!e.MoveNext())
                    throw new ArgumentException();

                var result = e.Current;
                while (e.MoveNext())
                {
                    // ReSharper disable once PossibleNullReferenceException
                    if (e.Current?.CompareTo(result) > 0)
                        result = e.Current;
                }

                return result;
            }
        }
        public static DateTime Max(IEnumerable<DateTime> values)
        {
            VendoGuard.ArgumentNotNull(values, nameof(values));

            using (var e = values.GetEnumerator())
            {
                if (!e.MoveNext())
                    throw new ArgumentException();

                var result = e.Current;
                while (e.MoveNext())
                {
                    if (CompareDate(e.Current, result) == 1)
                        result = e.Current;
                }

                return result;
            }
        }

        public static T Min<T>(params T[] values) where T : IComparable<T> => Min((IEnumerable<T>)values);
        public static T Min<T>(IEnumerable<T> values) where T : IComparable<T>
        {
            VendoGuard.ArgumentNotNull(values, nameof(values));

            using (var e = values.GetEnumerator())
            {
                if (!e.MoveNext())
                    throw new ArgumentException();

                var result = e.Current;
                while (e.MoveNext())
                {
                    // ReSharper disable once PossibleNullReferenceException
                    if (e.Current?.CompareTo(result) < 0)
                        result = e.Current;
                }

                return result;
            }
        }
        public static DateTime Min(IEnumerable<DateTime> values)
        {
            VendoGuard.ArgumentNotNull(values, nameof(values));

            using (var e = values.GetEnumerator())
            {
                if (!e.MoveNext())
                    throw new ArgumentException();

                var result = e.Current;
                while (e.MoveNext())
                {
                    if (CompareDate(e.Current, result) == -1)
                        result = e.Current;
                }

                return result;
            }
        }

        public static T ValueToRange<T>(T value, T rangeFrom, T rangeTo)
            where T : IComparable<T>
        {
            if (value.CompareTo(rangeFrom) < 0)
                return rangeFrom;
            if (value.CompareTo(rangeTo) > 0)
                return rangeTo;
            return value;
        }
        public static DateTime ValueToRange(DateTime value, DateTime rangeFrom, DateTime rangeTo)
        {
            if (CompareDate(value, rangeFrom) == -1)
                return rangeFrom;
            if (CompareDate(value, rangeTo) == 1)
                return rangeTo;
            return value;
        }
        public static DateTime ValueToRange(DateTime value, DateTimeInterval range)
        {
            return ValueToRange(value, range.Start, range.End);
        }

        public static T? Sum<T>(IEnumerable<T?> items, Func<T, T, T> adder) where T : struct
        {
            using (var enumerator = items.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                {
                    return null;
                }

                T result = new T();
                do
                {
                    var current = enumerator.Current;
                    if (!current.HasValue)
                    {
                        return null;
                    }

                    result = adder(result, current.Value);
                }
                while (enumerator.MoveNext());

                return result;
            }
        }

        public static IEnumerable<T> CombineNotNull<T>(IEnumerable<T> items, T element)
        {
            if (element == null)
            {
                return items;
            }

            if (items == null)
            {
                return new[] { element };
            }

            return items.Concat(new[] { element });
        }

        /// <summary>
        /// Encodes specified string to Base64 representation.
        /// </summary>
        internal static string EncodeBase64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        /// <summary>
        /// Decodes specified Base64 representation to string.
        /// </summary>
        internal static string DecodeBase64(string base64)
        {
            var textAsBytes = Convert.FromBase64String(base64);
            return Encoding.UTF8.GetString(textAsBytes);
        }
    }
}
