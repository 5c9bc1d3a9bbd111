using Allaren.Modules.CRM.Clients.Data.Repositories;

namespace Allaren.Modules.Documents.Data.Repositories
{
    /// <summary>
    /// Arguments of a list of document positions: the document they belong to and its kind.
    /// </summary>
    public class DocumentPositionsListArgs : ListArgs
    {
        public int DocumentId { get; }
        public EDocumentKind Kind { get; }

        public DocumentPositionsListArgs(int documentId, EDocumentKind kind)
        {
            DocumentId = documentId;
            Kind = kind;
        }
    }
}
