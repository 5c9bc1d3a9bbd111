/*
 * Reads and writes sales and warehouse documents through remote API calls on
 * ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty, not through a local database.
 * Lists and summaries are built from the same AllarenQueryHelper query, so the totals describe the
 * same filtered set as the list. Upsert either updates a document that already exists remotely or
 * picks a kind-specific create call and writes the returned ID back into the entity. OnUpdating
 * fixes the kind of the date fields before any mapping. The only state it touches outside the
 * entity is the static ListLookupManager cache, which Get fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalledor.Algorithms.Prices;
using ELMEVEX.Sql;
using Allaren.API.DTO;
using Allaren.API.DTO.Dokumenty;
using Allaren.API.DTO.ExWejscie;
using Allaren.API.DTO.Media;
using Allaren.Data;
using Allaren.Data.Integration;
using Allaren.Data.Repositories;
using Allaren.Logic;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Logic.Models;
using TalteZa.Models;
using TalteZa.Models.Documents;
using TalteZa.Modules;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.UserFields;
using Allaren.UI;

namespace TalteZa.Data.Repositories
{
    public class DocumentOnlineRepository : Repository<Document>, IDocumentRepository, IDisplayRepository<Document>, IDocumentSummaryRepository
    {
        /// <summary>
        /// Reports the record type DokHandlowy; Close tags signature files with DokumentHendel
        /// instead, and Get registers client names under Klient.
        /// </summary>
        public override TypDanychRekordu? DataType => TypDanychRekordu.DokHandlowy;

        public IList<DocumentListItemModel> GetDocumentList(EDocumentKind[] kinds = null, int? buyerClient = null, int? orderId = null, int? eventId = null, string searchFilter = null, DocumentListFilter filter = null)
        {
            // Create receives three things: the query, a fetch delegate that passes the query DTO
            // and a request to Lista, and ReadDocumentListItem to map each row; the list is
            // returned without any fetch happening here.
            var lazyList = AllarenApiLazyList.Create(
                AllarenQueryHelper.GetDocumentOnlineListQuery(kinds, buyerClient, orderId, eventId, searchFilter, filter),
                (dto, request) => ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.Lista(dto, request),
                AllarenMapper.ReadDocumentListItem);

            return lazyList;
        }

        public DocumentSummaryModel GetSummary(EDocumentKind[] kinds = null, int? buyerClient = null, int? orderId = null, int? eventId = null, string searchFilter = null, DocumentListFilter filter = null)
        {
            // Built with the same arguments as GetDocumentList, so the totals describe exactly the
            // rows that list would show.
            var query = AllarenQueryHelper.GetDocumentOnlineListQuery(kinds, buyerClient, orderId, eventId, searchFilter, filter);
            // Only the summary is requested, and only the two zloty totals, which are the fields
            // read from Podsumowanie below.
            query.TylkoPodsumowanie = true;
            query.ZwracanePola = new[] 
            { 
                "WartoscNettoWZlotych",
                "WartoscBruttoWZlotych", 
            };
            var result = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.Lista(query);
            var summary = result.Podsumowanie;

            // RecordCount comes from the cursor's total record count, not from the rows returned.
            return new DocumentSummaryModel
            {
                RecordCount = result.Cursor.LiczbaWszystkichRekordow,
                NetValue = summary.WartoscNettoWZlotych,
                GrossValue = summary.WartoscBruttoWZlotych,
            };
        }

        public override Document Get(params object[] key)
        {
            // Only the first key element is used; a key that is not a boxed int throws
            // InvalidCastException.
            var id = (int)key[0];
            // UserFields(this) is applied to the response before the first record is taken; no
            // matching record makes Get return null.
            var dto = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.Lista(AllarenQueryHelper.GetDocumentOnlineCardQuery(id))
                .UserFields(this)
                .Rekordy.FirstOrDefault();
            if (dto == null)
                return null;

            // Both client ID and name pairs are stored under the Klient type before mapping, so
            // they are cached even when a client field is empty in the record.
            ListLookupManager.Set(TypDanychRekordu.Klient, dto.Klient1ID, dto.Klient1Nazwa);
            ListLookupManager.Set(TypDanychRekordu.Klient, dto.Klient2ID, dto.Klient2Nazwa);

            return AllarenMapper.ReadDocument(dto);
        }

        public override int Upsert(IEnumerable<Document> entities)
        {
            foreach (var doc in entities)
            {
                // Runs before the branch, so the dates are already Local when the mapper builds
                // the DTO.
                OnUpdating(doc);

                // Documents already known remotely are updated; every other kind is created with
                // an empty position list, so positions are never sent from here.
                if (doc.IsInAllaren())
                {
                    ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.Aktualizuj(
                        AllarenMapper.UpdateDocument(doc));
                }
                else if (doc.EKindId == EDocumentKind.Invoice)
                {
                    // The ID from the create response replaces doc.Id, so OnUpdated and callers
                    // see the remote ID.
                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajFV(
                        AllarenMapper.CreateDocument<DokumentFVNowyDTO>(doc, new List<DocumentPosition>())).ID;
                }
                else if (doc.EKindId == EDocumentKind.Receipt)
                {
                    var fvDto = AllarenMapper.CreateDocument<DokumentPRNowyDTO>(doc, new List<DocumentPosition>());
                    // Receipts are issued from gross amounts, and a missing buyer is sent as a
                    // search record with ID 0 rather than null.
                    fvDto.WystawionyOdBrutto = true;

                    if (fvDto.Klient1 == null)
                        fvDto.Klient1 = new KlientSzukanyDTO { ID = 0 };

                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajPR(fvDto).ID;
                }
                else if (doc.EKindId == EDocumentKind.Offer)
                {
                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajOF(
                        AllarenMapper.CreateDocument<DokumentOFNowyDTO>(doc, new List<DocumentPosition>())).ID;
                }
                else if (doc.EKindId == EDocumentKind.Order)
                {
                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajZO(
                        AllarenMapper.CreateDocument<DokumentZONowyDTO>(doc, new List<DocumentPosition>())).ID;
                }
                else if (doc.EKindId == EDocumentKind.ExternalReception)
                {
                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajPZ(
                        AllarenMapper.CreateDocument<DokumentPZNowyDTO>(doc, new List<DocumentPosition>())).ID;
                }
                else if (doc.EKindId == EDocumentKind.InternalReception)
                {
                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajPW(
                        AllarenMapper
                            .CreateDocument<DokumentPWNowyDTO>(doc, new List<DocumentPosition>())).
                               ID;
                }
                else if (doc.EKindId == EDocumentKind.ExternalIssue)
                {
                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajWZ(
                        AllarenMapper.CreateDocument<DokumentWZNowyDTO>(doc, new List<DocumentPosition>())).ID;
                }
                else if (doc.EKindId == EDocumentKind.InternalIssue)
                {
                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajRW(
                        AllarenMapper
                            .CreateDocument<DokumentRWNowyDTO>(doc, new List<DocumentPosition>())).
                               ID;
                }
                else if (doc.EKindId == EDocumentKind.OwnOrder)
                {
                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajZW(
                        AllarenMapper
                            .CreateDocument<DokumentZWNowyDTO>(doc, new List<DocumentPosition>())).ID;
                }
                else if (doc.EKindId == EDocumentKind.ProformaInvoice)
                {
                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajPF(
                      AllarenMapper
                          .CreateDocument<DokumentPFNowyDTO>(doc, new List<DocumentPosition>())).ID;
                }
                else if (doc.EKindId == EDocumentKind.NotificationOfReception)
                {
                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajAP(
                        AllarenMapper
                            .CreateDocument<DokumentAPNowyDTO>(doc, new List<DocumentPosition>())).ID;
                }
                else if (doc.EKindId == EDocumentKind.NotificationOfIssue)
                {
                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajAW(
                        AllarenMapper
                            .CreateDocument<DokumentAWNowyDTO>(doc, new List<DocumentPosition>())).ID;
                }
                else if (doc.EKindId == EDocumentKind.InternalOrderMinus)
                {
                    var dto = AllarenMapper.CreateDocument<DokumentRENowyDTO>(doc, new List<DocumentPosition>());
                    // RE and MM documents also need the counter warehouse, taken from
                    // Warehouse2Id.
                    dto.MagazynPrzeciwstawny = new SzukanyRekordDTO { ID = doc.Warehouse2Id };

                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajRE(dto).ID;
                }
                else if (doc.EKindId == EDocumentKind.InterWarehouseShift)
                {
                    var dto = AllarenMapper.CreateDocument<DokumentMMNowyDTO>(doc, new List<DocumentPosition>());
                    dto.MagazynPrzeciwstawny = new SzukanyRekordDTO { ID = doc.Warehouse2Id };

                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajMM(dto).ID;
                }
                else if (doc.EKindId == EDocumentKind.Cost)
                {
                    doc.Id = ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.DodajKO(
                      AllarenMapper
                          .CreateDocument<DokumentKONowyDTO>(doc, new List<DocumentPosition>())).ID;
                }
                else
                {
                    // Documents earlier in the loop have already been saved, so a later
                    // unsupported kind leaves a partial upsert.
                    throw new Exception("Unsupported document type");
                }

                // Called only after the remote call returned without throwing.
                OnUpdated(doc);
            }

            // The count is of the input sequence, not of confirmed saves; a lazily evaluated
            // sequence is enumerated a second time here.
            return entities.Count();
        }

        public decimal? GetCreditLimit(int clientId, int? documentPositionId)
        {
            // Returns the client's CreditLimitToUse, or null when the client repository finds no
            // client.
            return UnitOfWork.Instance.ClientRepository.Get(clientId)?.CreditLimitToUse;
        }

        public bool Close(int documentId, string signatureImageBase64)
        {
            var dto = new DokumentZamkniecieDTO {
                ID = documentId
            };

            // A signature is attached only when a non-empty image is given; it becomes a file
            // entity tied to this document ID before being mapped to an API file.
            if (!String.IsNullOrEmpty(signatureImageBase64))
            {
                dto.PlikiDokumentuNowe = new[] { AllarenMapper.CreateObjectFile(
                    SignaturePadManager.CreateSignatureFileEntity(
                        signatureImageBase64,
                        TypDanychRekordu.DokumentHendel,
                        objectId: documentId)) };
            }

            ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.Zamknij_v2(dto);
            // Returns true whenever Zamknij_v2 returns.
            return true;
        }

        public Document[] GetDisplays(params object[] keys)
        {
            // All keys go into a single Lista call, and each must be a boxed int; the result order
            // is the order of the returned records.
            return ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.Lista(
                AllarenQueryHelper.GetDocumentDisplayQuery(
                    keys.Cast<int>().ToArray()))
                    .Rekordy.Select(AllarenMapper.ReadDocumentDisplay)
                    .ToArray();
        }

        protected override void OnUpdating(Document entity)
        {
            // SpecifyKind changes only the kind, not the clock value: 10:00 marked Utc becomes
            // 10:00 Local, with no offset conversion.
            entity.Date1 = DateTime.SpecifyKind(entity.Date1, DateTimeKind.Local);
            entity.Date2 = DateTime.SpecifyKind(entity.Date2, DateTimeKind.Local);
            entity.PaymentDate = DateTime.SpecifyKind(entity.PaymentDate, DateTimeKind.Local);

            base.OnUpdating(entity);
        }

        public override bool Delete(Document entity)
        {
            // Only the ID is sent; the method returns true whenever Usun returns.
            ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.Usun(new DokumentZapytanieDTO { ID = entity.Id });

            return true;
        }
    }
}
