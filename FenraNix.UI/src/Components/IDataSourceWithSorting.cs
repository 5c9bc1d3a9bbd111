/*
 * Contract for data sources that sort by a given column, hidden from editor listings.
 */
using System.ComponentModel;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Components
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDataSourceWithSorting
    {
        void Sort(IColumnDescriptor column);
    }
}
