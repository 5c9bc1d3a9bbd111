/*
 * Offers the document-kind enum as a UI lookup, limited to the kinds given to the constructor and
 * boxed as objects for the base class.
 */
using System.Linq;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.UI.Lookups;


namespace Allaren.Modules.Documents.UI.ViewModels
{
public class DocumentKindLookup : EnumDictionaryVM
{
    public DocumentKindLookup(EDocumentKind[] supportedDocumentKinds)
        : base(typeof(EDocumentKind), items: supportedDocumentKinds.Cast<object>())
    {
    }
}
}
