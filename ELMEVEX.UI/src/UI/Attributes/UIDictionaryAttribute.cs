/*
 * Marks a property whose value is chosen from a data source, and names the source property and the
 * members that give the value, the display text and the tree shape.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;
    using ELMEVEX.Collections.ObjectModel;
    using ELMEVEX.ComponentModel;
    using ELMEVEX.Utils;

    [AttributeUsage(AttributeTargets.Property)]
    public class UIDictionaryAttribute : UIDataTypeAttribute
    {
        /// <summary>
        /// Used by subclasses; DataSourceProperty stays null.
        /// </summary>
        protected UIDictionaryAttribute()
        {
        }

        public UIDictionaryAttribute(string dataSourceProperty)
        {
            DataSourceProperty = dataSourceProperty;
        }

        // required for DataSource item:
        public string ValueMember { get; set; }

        // required for DataSource item:
        public string DisplayMember { get; set; }

        public Type DisplayProviderType { get; set; }

        public bool AllowNull { get; set; }

        public bool Tokens { get; set; }

        /// <summary>
        /// Each call creates a new provider with Activator.CreateInstance, so DisplayProviderType
        /// needs a public parameterless constructor and must implement IDisplayProvider, or the
        /// cast throws.
        /// </summary>
        public virtual IDisplayProvider GetDisplayProvider() =>
            DisplayProviderType != null ? (IDisplayProvider)Activator.CreateInstance(DisplayProviderType) : null;

        public virtual object GetDataSource() => null;

        public string DataSourceProperty { get; private set; }

        /// <summary>
        /// Tree mode needs either both ParentMember and ValueMember, or ChildNodesMember alone.
        /// </summary>
        public bool IsTreeMode => (!string.IsNullOrEmpty(ParentMember) && !string.IsNullOrEmpty(ValueMember)) ||
            !string.IsNullOrEmpty(ChildNodesMember);

        // member with parent id
        public string ParentMember { get; set; }

        // member with child nodes collection - alternative for ValueMember+ParentMember
        public string ChildNodesMember { get; set; }
    }
}
