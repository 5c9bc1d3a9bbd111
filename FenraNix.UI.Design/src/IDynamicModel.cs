/*
 * Declares an internal read-only string indexer whose type conversion is handled by
 * DynamicModelConverter.
 */
using System.ComponentModel;
using System.Dynamic;
using FenraNix.Collections;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design
{
    [TypeConverter(typeof(DynamicModelConverter))]
    internal interface IDynamicModel
    {
        object this[string name] { get; }
    }
}
