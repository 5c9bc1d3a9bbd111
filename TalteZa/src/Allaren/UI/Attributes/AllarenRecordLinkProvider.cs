/*
 * Builds record links for one record type that is fixed at construction.
 */
using FenraNix.UI.Components;
using Allaren.API.DTO;
using Allaren.UI.EntityUI;

namespace Allaren.UI.Attributes;

public class AllarenRecordLinkProvider : ILinkProvider
{
    public TypDanychRekordu RecordType { get; }

    public AllarenRecordLinkProvider(TypDanychRekordu recordType)
    {
        RecordType = recordType;
    }

    public object GetLink(object obj)
    {
        // Only a boxed int becomes a link; any other object, including null, returns null.
        if (obj is int i)
        {
            return RecordInfo.Create(RecordType, i);
        }
        
        return null;
    }
}
