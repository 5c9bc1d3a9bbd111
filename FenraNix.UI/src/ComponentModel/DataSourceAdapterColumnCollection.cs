/*
 * Holds an adapter's columns in insertion order, with a name map beside the list for lookups. Add
 * is the only way in: it refuses once Lock has been called, returns the existing entry when the
 * same descriptor is added again, and rejects a different descriptor under a name that is already
 * taken. Each entry's Index is its list position at the time it was added. EqualColumnSet compares
 * two sets by name, value format and expression text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FenraNix.Collections.ObjectModel;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DataSourceAdapterColumnCollection : ListCollection<DataSourceAdapterColumnInfo>
    {
        private readonly Dictionary<string, DataSourceAdapterColumnInfo> _nameMap = new();
        private bool _locked;

        /// <summary>
        /// Reports read-only to outside callers, while the internal Add writes to Items directly.
        /// </summary>
        public override bool IsReadOnly => true;

        public DataSourceAdapterColumnInfo this[string name] => _nameMap.TryGetValueDefault(name, null);
        /// <summary>
        /// Returns null when the name is present but belongs to a different descriptor instance.
        /// </summary>
        public DataSourceAdapterColumnInfo this[IColumnDescriptor descriptor] =>
            _nameMap.TryGetValue(descriptor.Name, out var c) && c.Descriptor == descriptor
                ? c
                : null;


        internal DataSourceAdapterColumnInfo Add(ColumnDescriptorInfo columnInfo)
        {
            if (_locked)
                throw new InvalidOperationException();

            var column = columnInfo.Descriptor;
            if (_nameMap.TryGetValue(column.Name, out var c))
            {
                if (c.Descriptor != column)
                    throw new ArgumentException("Different column with the same name '" + column.Name + "' has been added already.");
            }
            else
            {
                // The new entry's index is the current count, e.g. the third column added gets
                // index 2.
                c = new DataSourceAdapterColumnInfo(columnInfo, Items.Count);
                _nameMap[column.Name] = c;
                Items.Add(c);
            }

            return c;
        }
        internal bool EqualColumnSet(DataSourceAdapterColumnCollection other)
        {
            // Names are unique in each set, so equal counts plus every name found in the other set
            // mean both sets have the same names.
            if (Count != other.Count)
                return false;

            for (var i = 0; i < Count; i++)
            {
                var c1 = this[i];
                var c2 = other[c1.Name];
                if (c2 == null)
                    return false;

                if (c1.ValueFormat != c2.ValueFormat)
                    return false;

                // Columns that are not expression columns give null on both sides and pass, so
                // only expression columns are compared by their expression.
                if ((c1.Descriptor as ExpressionColumnDescriptor)?.Expression != (c2.Descriptor as ExpressionColumnDescriptor)?.Expression)
                    return false;
            }

            return true;
        }
        internal void Lock() => _locked = true;
    }
}
