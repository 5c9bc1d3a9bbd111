/*
 * Contract exposing the collection of column descriptions for one type.
 */
using System.Collections.Generic;

namespace FenraNix.UI.ComponentModel
{
    public interface ITypeColumnsDescriptor
    {
        ICollection<ColumnDescriptorInfo> Columns { get; }
    }
}
