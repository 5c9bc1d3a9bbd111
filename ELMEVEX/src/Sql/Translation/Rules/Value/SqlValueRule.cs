/*
 * Converts values in both directions between .NET types and what SQLite stores: enums and bools as
 * 64-bit integers, DateTime as invariant text and Guid as text. ToDbValue is applied by the
 * translator to every parameter.
 */
namespace ELMEVEX.Sql.Translation.Rules.Value
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Converts values between .NET and SQLite storage (enums and flags as integers, dates as ISO text).
    /// </summary>
    public static class SqlValueRule
    {
        public static object ToDbValue(object value)
        {
            if (value == null)
                return DBNull.Value;
            if (value is Enum)
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (value is bool b)
                return b ? 1L : 0L;
            // The F specifiers drop trailing zero digits of the fraction, so the text stays short
            // and sorts in time order.
            if (value is DateTime dt)
                return dt.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
            if (value is Guid g)
                return g.ToString();
            return value;
        }

        public static object FromDbValue(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            // A null or DBNull gives the default of a non-nullable value type, such as 0 or false,
            // and null for every other type.
            if (value == null || value is DBNull)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            // A nullable target is checked against its underlying type, so a long value for long?
            // is returned as it is.
            if (target.IsInstanceOfType(value))
                return value;
            if (target == typeof(object))
                return value;
            if (target.IsEnum)
                return Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            // Text is true when it is 1 or true in any case; a number is true when it is nonzero.
            if (target == typeof(bool))
                return value is string s ? (s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase)) : Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            // Text is parsed with the invariant culture, while a number is taken as ticks.
            if (target == typeof(DateTime))
                return value is string ds ? DateTime.Parse(ds, CultureInfo.InvariantCulture) : new DateTime(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (target == typeof(Guid))
                return Guid.Parse(value.ToString());
            if (target == typeof(TimeSpan))
                return TimeSpan.Parse(value.ToString(), CultureInfo.InvariantCulture);
            if (target == typeof(string))
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            // Any other type goes through Convert.ChangeType, for example a stored long 5 read
            // into an int.
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
