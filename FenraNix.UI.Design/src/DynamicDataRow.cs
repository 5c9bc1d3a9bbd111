/*
 * Wraps a DataRowView as an IDynamicModel that reads column values by name. Equality and hashing
 * follow the wrapped row view, and the type converter is attached so it can be converted to and
 * from DataRowView.
 */
using System.ComponentModel;
using System.Data;

namespace FenraNix.UI.Design
{
    [TypeConverter(typeof(DynamicModelConverter))]
    internal readonly struct DynamicDataRow : IDynamicModel
    {
        internal DataRowView DataRowView { get; }
        public object this[string name]
        {
            get
            {
                // Columns[name] yields null for an unknown column, and a default struct has no row
                // view, so both cases return null instead of throwing.
                var column = DataRowView?.DataView.Table.Columns[name];
                return column == null ? null : DataRowView[column.Ordinal];
            }
        }

        public DynamicDataRow(DataRowView dataRowView)
        {
            DataRowView = dataRowView;
        }
        public bool Equals(DynamicDataRow other)
        {
            return Equals(DataRowView, other.DataRowView);
        }
        public override bool Equals(object obj)
        {
            return obj is DynamicDataRow row && Equals(row);
        }
        public override int GetHashCode()
        {
            return DataRowView != null ? DataRowView.GetHashCode() : 0;
        }
        public override string ToString()
        {
            // Fixed text; it does not reflect the row's contents.
            return "IDynamicModel";
        }
    }
}
