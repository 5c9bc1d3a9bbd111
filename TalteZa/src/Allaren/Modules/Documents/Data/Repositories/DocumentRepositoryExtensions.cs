/*
 * Reads document lists, and the records related to a document, for the Allaren screens through the
 * TalteZa document repository. GetList turns the screen's filter and date range into the
 * repository's filter. GetRelatedElements turns the relation flags into names and works on a
 * worker thread. It asks the API when the repository is the online one, and otherwise works out
 * relations from offline positions and their source links.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.API.DTO.Dokumenty;
using Allaren.Logic;
using Allaren.Modules.Documents.Data.Models;
using Allaren.UI.EntityUI;
using TalteZa.Data;
using TalteZa.Data.Repositories;

namespace Allaren.Modules.Documents.Data.Repositories
{
    /// <summary>
    /// The list of documents in the form the Allaren half asks for it (<see cref="DocumentsListArgs"/>), read by the document repository.
    /// </summary>
    public static class DocumentRepositoryExtensions
    {
        public static IList<DocumentListItemModel> GetList(this IDocumentRepository repository, DocumentsListArgs args)
        {
            // The date range becomes a start and end; with no DocumentListFilter both the interval
            // and the mapped filter are null.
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

        /// <summary>
        /// The records related to the document, of the relations the filter asks for (none asked: all): online as the API lists them; offline the
        /// documents generated from its positions ("Generowane") and the documents its positions were generated from ("Źródła realizacji"); orders are online only.
        /// </summary>
        public static Task<IEnumerable<RecordInfoModel>> GetRelatedElements(this IDocumentRepository repository, int documentId, DocumentsRelatedObjectsFiltersModel filter)
        {
            // Names of the set flags: Korekty and Wersje set give ["Korekty", "Wersje"]. IsActive
            // is skipped because it is itself a bool, and null (no filter or no flag set) means
            // every relation.
            var asked = filter?.IsActive == true ? typeof(DocumentsRelatedObjectsFiltersModel).GetProperties()
                .Where(x => x.PropertyType == typeof(bool) && x.Name != nameof(filter.IsActive) && (bool)x.GetValue(filter)).Select(x => x.Name).ToArray() : null;
            // The repository's runtime type picks the path; both paths block, hence the worker
            // thread.
            return Task.Run(() => repository is DocumentOnlineRepository ? GetRelatedOnline(documentId, asked) : GetRelatedOffline(documentId, asked));
        }

        private static IEnumerable<RecordInfoModel> GetRelatedOnline(int documentId, string[] asked)
        {
            // The API gets the relation names as they are and returns ready records.
            return ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty
                .Powiazane(new DokumentPowiazaniaZapytanieDTO { DokumentID = documentId, Powiazania = asked })
                .Select(x => new RecordInfoModel { DataType = x.DataType, Id = x.ID, Display = x.Nazwa })
                .ToList();
        }

        private static IEnumerable<RecordInfoModel> GetRelatedOffline(int documentId, string[] asked)
        {
            var unit = UnitOfWork.s_offline;
            var document = unit.DocumentRepository.Get(documentId);
            // An unknown document has no relations.
            if (document == null)
                return Enumerable.Empty<RecordInfoModel>();

            var related = new List<TalteZa.Entities.Document>();
            var positions = unit.DocumentPositionRepository.GetByDocument(documentId).ToList();
            // Generated documents: those with a position whose source is one of this document's
            // positions.
            if (asked == null || asked.Contains(nameof(DocumentsRelatedObjectsFiltersModel.Generowane)))
            {
                var generated = ((DocumentPositionOfflineRepository)unit.DocumentPositionRepository).GetBySources(positions.Select(x => x.Id.Value).ToList());
                // Get may return null for a missing document; such entries are dropped at the end.
                related.AddRange(generated.Select(x => x.DocumentId).Distinct().Select(x => unit.DocumentRepository.Get(x)));
            }
            if (asked == null || asked.Contains(nameof(DocumentsRelatedObjectsFiltersModel.ZrodlaRealizacji)))
            {
                // Realization sources: the documents owning the positions this document's
                // positions name as their source; source positions no longer found are skipped.
                var sources = positions.Where(x => x.SourceId != null).Select(x => unit.DocumentPositionRepository.Get(x.SourceId.Value)).Where(x => x != null);
                related.AddRange(sources.Select(x => x.DocumentId).Distinct().Select(x => unit.DocumentRepository.Get(x)));
            }

            // Drops missing documents and the document itself, and keeps one entry per id so a
            // document found by both branches shows once. Relation names other than these two add
            // nothing offline, so ["Korekty"] alone gives an empty list.
            return related.Where(x => x != null && x.Id != documentId).GroupBy(x => x.Id).Select(x => x.First())
                .Select(x => new RecordInfoModel { DataType = x.GetDataType(), Id = x.Id.Value, Display = x.ToString() }).ToList();
        }
    }
}
