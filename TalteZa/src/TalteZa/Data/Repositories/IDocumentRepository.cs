/*
 * Repository of documents with a list query by kinds, buyer, order, event, search text and filter,
 * and a nullable credit limit for a client and optional position.
 */
using System.Collections.Generic;
using TalteZa.Models;
using TalteZa.Entities;
using Allaren.Data.Repositories;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium dokumentów.
    /// </summary>    
    public interface IDocumentRepository : IRepository<Document>
    {
        IList<DocumentListItemModel> GetDocumentList(EDocumentKind[] kinds = null, int? buyerClient = null, int? orderId = null, int? eventId = null, string searchFilter = null, DocumentListFilter filter = null);

        decimal? GetCreditLimit(int clientId, int? documentPositionId);

        /// <summary>
        /// Close takes the signature as a base64 image string and reports its outcome as a bool.
        /// </summary>
        bool Close(int documentId, string signatureImageBase64);
    }
}
