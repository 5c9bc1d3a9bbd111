/*
 * Summary source, not an IRepository, whose GetSummary takes the same parameters as the document
 * list query and returns one DocumentSummaryModel.
 */
using TalteZa.Models;
using TalteZa.Models.Documents;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium podsumowań dokumentów.
    /// </summary>
    public interface IDocumentSummaryRepository
    {
        DocumentSummaryModel GetSummary(EDocumentKind[] kinds = null, int? buyerClient = null, int? orderId = null, int? eventId = null, string searchFilter = null, DocumentListFilter filter = null);
    }
}
