/*
 * Column set holding exactly one read-only entry: an IndexerColumnDescriptor over the given type,
 * named by IndexerColumnName, displayed as "Item" and writable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FenraNix.UI.ComponentModel
{
    internal class ThisColumnsDescriptor : ITypeColumnsDescriptor
    {
        public ICollection<ColumnDescriptorInfo> Columns { get; }

        public ThisColumnsDescriptor(Type type)
        {
            var descriptor = new IndexerColumnDescriptor(type);
            var column = new ColumnDescriptorInfo(descriptor.Type, descriptor.Name, "Item", null, descriptor);

            Columns = new ReadOnlyCollection<ColumnDescriptorInfo>(new[] { column });
        }
    }
}
