/*
 * Builds the table and column mapping of an entity type once, for links to use when they write SQL
 * and read keys. The constructor reads the table name and schema, picks the mapped properties and
 * marks the key and generated columns. GetKey and ToKey then turn an entity, or a loose key value,
 * into the ordered key array that key conditions index by position.
 */
namespace ELMEVEX.Data.DB.Entity
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;
    using System.Reflection;
    using ELMEVEX.Data.DB.Entity.Schema;

    /// <summary>
    /// The table of an entity class, read from its [Table], [Column], [Key] and [DatabaseGenerated] attributes.
    /// A class with no [Column] at all maps each public read/write property to a column of its name.
    /// </summary>
    public class EntityTableInfo<T>
    {
        private static EntityTableInfo<T> s_instance;

        /// <summary>
        /// The mapping is built on first use and reused for every later call with the same T.
        /// </summary>
        public static EntityTableInfo<T> Instance => s_instance ?? (s_instance = new EntityTableInfo<T>());

        private EntityTableInfo()
        {
            var type = typeof(T);
            var table = type.GetCustomAttribute<TableAttribute>(true);
            TableName = table?.Name ?? type.Name;
            // E.g. [Table("Item", Schema = "main")] gives main.Item; with no schema, or no [Table]
            // at all, the bare table name is used.
            TableFullName = string.IsNullOrEmpty(table?.Schema) ? TableName : table.Schema + "." + TableName;

            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<NotMappedAttribute>() == null)
                .ToList();
            // A property counts as mapped when it has [Column] or [Key]. If no property has
            // either, every readable and writable non-indexer property without [NotMapped] is
            // mapped.
            var mapped = properties.Where(p => p.GetCustomAttribute<ColumnAttribute>(true) != null || p.GetCustomAttribute<KeyAttribute>(true) != null).ToList();
            if (mapped.Count == 0)
                mapped = properties;

            Columns = mapped.Select(p => new EntityColumnInfo(p,
                p.GetCustomAttribute<ColumnAttribute>(true)?.Name ?? p.Name,
                p.GetCustomAttribute<KeyAttribute>(true) != null,
                p.GetCustomAttribute<DatabaseGeneratedAttribute>(true)?.DatabaseGeneratedOption ?? DatabaseGeneratedOption.None)).ToList();
            // Key order follows the order of Columns, which is the order in which reflection
            // returned the properties.
            PrimaryKey = Columns.Where(c => c.IsKey).ToList();
        }

        public string TableName { get; }

        /// <summary>Schema.table, as SQL names it.</summary>
        public string TableFullName { get; }

        public IList<EntityColumnInfo> Columns { get; }

        public IList<EntityColumnInfo> PrimaryKey { get; }

        public EntityColumnInfo GetColumnByPropertyName(string propertyName)
            => Columns.FirstOrDefault(c => c.PropertyName == propertyName);

        /// <summary>The key values of an entity, in key order.</summary>
        public object[] GetKey(T entity) => PrimaryKey.Select(c => c.GetValue(entity)).ToArray();

        internal object[] ToKey(object key)
        {
            // An object[] is taken as the full key without checking its length. Any other value is
            // a one-column key, e.g. 5 becomes {5}, and it throws when the table's key has zero
            // columns or more than one.
            if (key is object[] array)
                return array;
            if (PrimaryKey.Count != 1)
                throw new ArgumentException($"{TableName} has a key of {PrimaryKey.Count} columns.");
            return new[] { key };
        }
    }
}
