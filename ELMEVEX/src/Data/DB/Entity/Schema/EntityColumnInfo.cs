namespace ELMEVEX.Data.DB.Entity.Schema
{
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Reflection;

    /// <summary>
    /// A mapped property of an entity: its column ([Column]), whether it is a key ([Key]) and whether the database generates it ([DatabaseGenerated]).
    /// </summary>
    public class EntityColumnInfo
    {
        public EntityColumnInfo(PropertyInfo property, string name, bool isKey, DatabaseGeneratedOption generated)
        {
            Property = property;
            Name = name;
            IsKey = isKey;
            Generated = generated;
        }

        public PropertyInfo Property { get; }

        /// <summary>Column name.</summary>
        public string Name { get; }

        public string PropertyName => Property.Name;

        public bool IsKey { get; }

        public DatabaseGeneratedOption Generated { get; }

        public object GetValue(object entity) => Property.GetValue(entity);

        public void SetValue(object entity, object value) => Property.SetValue(entity, value);
    }
}
