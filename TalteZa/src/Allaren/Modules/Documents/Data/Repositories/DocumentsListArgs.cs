using Allaren.Modules.CRM.Clients.Data.Repositories;
using Allaren.Modules.Documents.Data.Models;

namespace Allaren.Modules.Documents.Data.Repositories
{
    /// <summary>
    /// Arguments of a list of documents: the kinds, the buyer, order or event the documents belong to, the search text, the filter and
    /// the properties to read.
    /// </summary>
    public class DocumentsListArgs : ListArgs
    {
        public EDocumentKind[] Kinds { get; }
        public int? BuyerClientId { get; }
        public int? OrderId { get; }
        public int? EventId { get; }

        public DocumentsListArgs(EDocumentKind[] kinds = null, int? buyerClientId = null, int? orderId = null, int? eventId = null,
            string search = null, DocumentListFilter filter = null, string[] selectedProperties = null)
            : base(search, filter, selectedProperties)
        {
            Kinds = kinds;
            BuyerClientId = buyerClientId;
            OrderId = orderId;
            EventId = eventId;
        }
    }
}
