/*
 * Marks a UI model that is tied to a data record, exposing that record's identifier.
 */
using JetBrains.Annotations;
using System.Runtime.InteropServices;
using Allaren.Data;

namespace Allaren.UI.Components
{
    [PublicAPI]
    [Guid("04716EFA-7FCD-4915-8457-94559132923A")]
    public interface IAllarenModelWithRecord
    {
        IRecordIdentifier Record { get; }
    }
}
