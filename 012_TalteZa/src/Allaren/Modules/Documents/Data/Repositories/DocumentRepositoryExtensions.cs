using System.Collections.Generic;
using Allaren.Modules.Documents.Data.Models;

namespace Allaren.Modules.Documents.Data.Repositories
{
    /// <summary>
    /// The list of documents in the form the Allaren half asks for it (<see cref="DocumentsListArgs"/>), read by the document repository.
    /// </summary>
    public static class DocumentRepositoryExtensions
    {
        public static IList<DocumentListItemModel> GetList(this IDocumentRepository repository, DocumentsListArgs args)
        {
            var interval = (args.Filter as DocumentListFilter)?.DateRange?.GetInterval();
            var filter = args.Filter is DocumentListFilter f
                ? new TalteZa.Models.DocumentListFilter
                {
                    DocumentKind = f.DocumentKind, ClientId = f.ClientId, PaymentFormId = f.PaymentFormId, PaymentStatus = f.PaymentStatus,
                    Start = interval?.Start, End = interval?.End, Opened = f.Opened, Closed = f.Closed
                }
                : null;
            return repository.GetDocumentList(args.Kinds, args.BuyerClientId, args.OrderId, args.EventId, args.SearchFilter, filter);
        }
    }
}
