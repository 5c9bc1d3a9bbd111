using System;
using System.Collections.Generic;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    /// <summary>Provides utilities to implement <see cref="ITypeColumnsDescriptor" /> interface.</summary>
    public class TypeColumnsDescriptorBuilder : ITypeColumnsDescriptor
    {
        private readonly Dictionary<string, ColumnDescriptorInfo> _columns = new();

        /// <summary>Collection of columns.</summary>
        public ICollection<ColumnDescriptorInfo> Columns => _columns.Values;
        /// <summary>Provides column data.</summary>
        public ColumnDescriptorInfo this[string name] => _columns.TryGetValueDefault(name);

        /// <summary>Determines whether column collection contains specific name.</summary>
        public bool Contains(string name) => _columns.ContainsKey(name);
        /// <summary>Adds new column to collection.</summary>
        /// <param name="type">The data type of the column.</param>
        /// <param name="name">The internal name of the column.</param>
        /// <param name="displayName">The full path to the column including all nested columns.</param>
        /// <param name="description">The column description.</param>
        /// <param name="attributes">Collection of attributes.</param>
        /// <param name="creator">Column descriptor creator.</param>
        public void Add(Type type, string name, string displayName, string description, IList<Attribute> attributes, Func<IColumnDescriptor> creator)
        {
            var info = new ColumnDescriptorInfo(type, name, displayName, description, attributes, creator);
            AddCore(info);
        }
        /// <summary>Adds new column to collection.</summary>
        /// <param name="type">The data type of the column.</param>
        /// <param name="name">The internal name of the column.</param>
        /// <param name="displayName">The full path to the column including all nested columns.</param>
        /// <param name="description">The column description.</param>
        /// <param name="descriptor">Column descriptor.</param>
        public void Add(Type type, string name, string displayName, string description, IColumnDescriptor descriptor)
        {
            var info = new ColumnDescriptorInfo(type, name, displayName, description, descriptor);
            AddCore(info);
        }
        /// <summary>Adds new column to collection.</summary>
        /// <param name="property">Column source.</param>
        public void Add(IPropertyDescriptor property)
        {
            var descriptor = new ColumnDescriptorBuilder(property);
            var displayName = UIMemberDisplayDescriptorProvider.Default.GetDescriptor(property).DisplayName;

            var info = new ColumnDescriptorInfo(descriptor.Type, descriptor.Name, displayName, null, descriptor);
            AddCore(info);
        }
        private void AddCore(ColumnDescriptorInfo info)
        {
            _columns.Add(info.Name, info);
        }

        /// <summary>Removes column.</summary>
        /// <param name="name">Column internal name.</param>
        /// <returns>true if the column was successfully removed; otherwise, false.</returns>
        public bool Remove(string name) => _columns.Remove(name);
    }
}
