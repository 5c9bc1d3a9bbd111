/*
 * Identifies one record by its RecordType, an untyped key and an optional numeric id.
 */
using JetBrains.Annotations;

namespace Allaren.Data
{
    [PublicAPI]
    public interface IRecordIdentifier
    {
        RecordType Type { get; }
        object Key { get; }
        int? Id { get; }
    }
}
