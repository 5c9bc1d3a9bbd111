/*
 * Turns one result row into a value of T. A scalar type takes the row's first column. Any other
 * type is created with its parameterless constructor, and each writable property is filled from
 * the row. A resolver can supply a property's value before the column lookup, and the filler gets
 * the finished object last.
 */
namespace ELMEVEX.Data.DB
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;
    using System.Reflection;
    using ELMEVEX.Sql.Translation.Rules.Value;

    /// <summary>
    /// Reads objects from rows.
    /// </summary>
    internal static class QueryObjectMapper
    {
        public static bool IsScalar(Type type)
        {
            // Nullable types are unwrapped, so int? counts as scalar just like int.
            var t = Nullable.GetUnderlyingType(type) ?? type;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime)
                || t == typeof(Guid) || t == typeof(TimeSpan) || t == typeof(byte[]) || t == typeof(object);
        }

        public static T Map<T>(QueryResultRow row, QueryObjectResultPropertyResolver resolver, QueryObjectResultItemFiller<T> filler)
        {
            if (IsScalar(typeof(T)))
                return (T)row.GetValue(0, typeof(T));

            var item = Activator.CreateInstance<T>();
            foreach (var (property, columnName) in Properties<T>.All)
            {
                var value = resolver?.Invoke(property, row);
                // A non-null value from the resolver wins and is converted to the property type;
                // null falls through to the column lookup.
                if (value != null)
                {
                    property.SetValue(item, SqlValueRule.FromDbValue(value, property.PropertyType));
                    continue;
                }
                // The property's own name is tried first and its [Column] name second; a property
                // found under neither keeps the value its constructor gave it.
                var name = row.HasColumn(property.Name) ? property.Name : columnName;
                if (name != null && row.HasColumn(name))
                    property.SetValue(item, SqlValueRule.FromDbValue(row[name], property.PropertyType));
            }
            filler?.Invoke(item, row);
            return item;
        }

        private static class Properties<T>
        {
            /// <summary>
            /// Built once per T. Unlike the entity mapping, it ignores [NotMapped] and also takes
            /// write-only properties.
            /// </summary>
            public static readonly (PropertyInfo property, string columnName)[] All = typeof(T)
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite && p.GetIndexParameters().Length == 0)
                .Select(p => (p, p.GetCustomAttribute<ColumnAttribute>(true)?.Name))
                .ToArray();
        }
    }
}
