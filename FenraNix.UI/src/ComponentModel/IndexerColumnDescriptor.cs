/*
 * Column whose component is a row index. Reads return the item at that index in the context's
 * DataSourceList. Writes store into the DataSource when it is an IList and writing is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;

namespace FenraNix.UI.ComponentModel
{
    internal class IndexerColumnDescriptor : IColumnDescriptor
    {
        private readonly bool _canWrite;

        public string Name => ColumnDescriptorHelper.IndexerColumnName;
        public Type Type { get; }
        public UIColumnDisplayType DisplayType => UIColumnDisplayType.Default;
        public IList<Attribute> Attributes => Array.Empty<Attribute>();
        public IRemoteColumnDescriptor Remote => null;
        public ICustomItemTypeColumnsDescriptorProvider CustomColumnProvider => null;

        /// <summary>
        /// Type is stored without a null check, and writing is enabled unless canWrite is false.
        /// </summary>
        public IndexerColumnDescriptor(Type type, bool canWrite = true)
        {
            Type = type;
            _canWrite = canWrite;
        }

        public void PrepareContext(DataSourceContext context)
        {
        }
        public bool CanUse(DataSourceContext context) => true;
        public bool CanWrite(DataSourceContext context, object component) => _canWrite;

        public object GetValue(DataSourceContext context, object component)
        {
            // A non-int component or a null DataSourceList gives null.
            if (component is int i)
                return context.DataSourceList?[i];
            return null;
        }
        public void SetValue(DataSourceContext context, object component, object value)
        {
            // Any unmet condition makes the write a silent no-op.
            if (_canWrite && context.DataSource is IList l && component is int i)
                l[i] = value;
        }
        public void FillCell(DataSourceContext context, UICell cell)
        {
            // Noop
        }
    }
}
