/*
 * Wraps one resolved column for an adapter: its descriptor, its resolution info and its fixed
 * position, plus the value format and cell formatter that the builder fills in later.
 */
using System;

namespace FenraNix.UI.ComponentModel
{
    public class DataSourceAdapterColumnInfo
    {
        public IColumnDescriptor Descriptor { get; }
        public ColumnDescriptorInfo Info { get; }
        public string Name => Descriptor.Name;
        public int Index { get; }
        public string ValueFormat { get; internal set; }
        public Action<UICell> CellFormatter { get; internal set; }

        internal DataSourceAdapterColumnInfo(ColumnDescriptorInfo columnInfo, int index)
        {
            Info = columnInfo;
            Descriptor = columnInfo.Descriptor;
            // Index is the position in the collection when the column was added and never changes
            // afterwards.
            Index = index;
        }

        public override string ToString() => Descriptor.ToString();
    }
}
