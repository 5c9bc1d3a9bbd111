/*
 * Stores and queries documents in the offline database, adding document-specific behaviour on top
 * of the generic OfflineRepository. Reads also register client-name lookups, list queries are
 * built from optional filters, and closing a document marks it closed and can record a payment and
 * a signature image before one commit. The overridden hooks keep dependent rows consistent:
 * positions are deleted or re-keyed with their document, and cash register entries are detached
 * when a document is deleted. New invoices and receipts draw numbers from a DocumentNumber counter
 * that deletion can roll back, and Upsert links newly created documents to their event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using ELMEVEX.Data.DB.Entity;
using ELMEVEX.Sql;
using Allaren.API.DTO;
using Allaren.API.DTO.Media;
using Allaren.Data.Repositories;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using PlikObiektuTyp = Allaren.API.DTO.Media.PlikObiektuTyp;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Models;
using Allaren.UI;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
    public class DocumentOfflineRepository : OfflineRepository<Document, DocumentTable>,  IDocumentRepository
    {
        public override Document Get(params object[] key)
        {
            var entity = base.Get(key);

            if (entity == null)
                return null;

            // For each client id present, registers a delegate in ListLookupManager that looks the
            // name up in the offline ClientRepository, so lookups can show the buyer and receiver
            // names of this document.
            if (entity.BuyerClientId.HasValue)
                ListLookupManager.Set(TypDanychRekordu.Kontrahent, entity.BuyerClientId.Value, () => { return UnitOfWork.s_offline.ClientRepository.GetName(entity.BuyerClientId.Value); }); // pamięć podręczna
            if (entity.ReceiverClientId.HasValue)
                ListLookupManager.Set(TypDanychRekordu.Kontrahent, entity.ReceiverClientId.Value, () => { return UnitOfWork.s_offline.ClientRepository.GetName(entity.ReceiverClientId.Value); }); // pamięć podręczna

            return entity;
        }

        public IList<DocumentListItemModel> GetDocumentList(
            EDocumentKind[] kinds = null,
            int? buyerClient = null,
            int? orderId = null,
            int? eventId = null,
            string searchFilter = null,
            DocumentListFilter filter = null)
        {
            // Collects the columns a free-text searchFilter is matched against. AddToSearchFilter
            // on the select entries below fills it, with the "Lower" option, so it must be
            // complete before the search condition is added.
            List<SqlSearchFilerRule> searchColumns = new List<SqlSearchFilerRule>();

            SqlQuerySelect qs = new SqlQuerySelect();

            DocumentTable doct = qs.From.Add<DocumentTable>();

            // A left join keeps documents without a matching currency row in the list, with a null
            // CurrencyCode.
            CurrencyTable currt = qs.Join.AddOn<CurrencyTable>(SqlClauseJoinEntryType.Left, x => x.Id, doct.CurrencyId);

            qs.Select.Add(doct.Id, "Id");
            qs.Select.Add(doct.KindId, "KindId");
            qs.Select.Add(doct.FullNumber, "FullNumber").AddToSearchFilter(searchColumns, "Lower");
            qs.Select.Add(doct.Date1, "Date1");
            qs.Select.Add(doct.Date2, "Date2");
            qs.Select.Add(doct.NetValue, "NetValue");
            qs.Select.Add(doct.GrossValue, "GrossValue");
            qs.Select.Add(currt.Code, "CurrencyCode");
            qs.Select.Add(doct.BuyerClientName, "ClientName").AddToSearchFilter(searchColumns, "Lower");
            qs.Select.Add(doct.IsClosed, "IsClosed");
            qs.Select.Add(doct.PaidValue, "Paid");
            // KindId is selected a second time under the alias EKindId, so the model gets both
            // columns from the same value.
            qs.Select.Add(doct.KindId, "EKindId");

            // A null or empty kinds array applies no kind restriction; otherwise the enum values
            // are compared as their integer codes.
            if (kinds != null && kinds.Length > 0)
                qs.Where.AddIn(doct, doct.KindId.ColumnName, kinds.Cast<int>().ToArray());

            if (buyerClient.HasValue)
                qs.Where.AddEquals(doct.BuyerClientId, SqlExpression.Argument(buyerClient.Value));

            if (orderId.HasValue)
                qs.Where.AddEquals(doct.OrderId, SqlExpression.Argument(orderId.Value));

            if (eventId.HasValue)
            {
                // Keeps only documents referenced by the given event: the inner join on evr drops
                // documents without a reference, and the ReferenceType condition limits it to
                // document references.
                var evt = new EventReferenceTable("evr");
                qs.Join.AddOn(SqlClauseJoinEntryType.Inner, evt.ReferenceId, doct.Id);
                qs.Where.AddEquals(evt.EventId, SqlExpression.Argument(eventId.Value));
                qs.Where.AddEquals(evt.ReferenceType, SqlExpression.Argument((int) TypDanychRekordu.FinanseDokument));
            }

            if (!string.IsNullOrWhiteSpace(searchFilter))
                qs.Where.Add(SqlExpression.SearchFilter(searchFilter, searchColumns));

            if (filter != null)
            {
                // The filter's client matches as either buyer or receiver, unlike buyerClient
                // above, which checks only the buyer.
                if (filter.ClientId != null)
                    qs.Where.Add(SqlExpression.Or(
                        SqlExpression.AreEquals(doct.BuyerClientId, SqlExpression.Argument(filter.ClientId.Value)),
                        SqlExpression.AreEquals(doct.ReceiverClientId, SqlExpression.Argument(filter.ClientId.Value))));

                if (filter.PaymentFormId != null)
                    qs.Where.AddEquals(doct.PaymentFormId, SqlExpression.Argument(filter.PaymentFormId.Value));

                if (filter.PaymentStatus != null)
                {
                    // Paid means the paid value equals the gross value exactly, and NotPaid means
                    // any difference, overpayment included. Any other status adds no condition.
                    switch (filter.PaymentStatus)
                    {
                        case ePaymentStatus.Paid: qs.Where.Add(SqlExpression.AreEquals(doct.GrossValue, doct.PaidValue)); break;
                        case ePaymentStatus.NotPaid: qs.Where.Add(SqlExpression.AreNotEquals(doct.GrossValue, doct.PaidValue)); break;
                    }
                }
            }

            qs.OrderBy.Add(doct.Id);

            // Rows are ordered by Id and returned as a DbCursorList over a database cursor rather
            // than as a list filled here.
            return new DbCursorList<DocumentListItemModel>(DbManager.CursorManager.CreateCursor(qs));
        }

        public decimal? GetCreditLimit(int clientId, int? documentPositionId)
        {
            // A missing position becomes the SQL literal NULL, which goes into both the IS NULL
            // test and the subquery. clientId is inserted as an integer.
            string documentPositionIdN = documentPositionId == null ? "NULL" : documentPositionId.ToString();

            // Result is the client's credit_limit_to_use minus the TOTAL of
            // net_value_main_currency over that client's documents with a negative id and a
            // positive kind_id. If a position id is given, that position's
            // net_value_document_currency is added back. Example: a limit of 1000, a total of 600
            // and a position of 50 give 450, or 400 with no position. TOTAL yields 0 rather than
            // NULL when no document matches, so the full limit is returned. Without a client row,
            // no row comes back.
            return DbManager.ExecuteScalar<decimal?>(string.Format(
                @"
   WITH payment_info(total_net_value) AS
    ( 
    SELECT TOTAL(d.net_value_main_currency) 
     FROM tb_document AS d
     WHERE buyer_client_id = {0} AND d.id < 0 AND d.kind_id > 0
    ) 

        SELECT 
            c.credit_limit_to_use - pi.total_net_value
                + (CASE WHEN {1} IS NULL THEN 0
                        ELSE (SELECT dp.net_value_document_currency FROM tb_document_position AS dp WHERE dp.id = {2})
                    END) AS CreditLimit
     FROM payment_info AS pi, tb_client AS c
     WHERE c.id={3}",
                clientId, documentPositionIdN, documentPositionIdN, clientId));
        }

        /// <summary>
        /// The document is fetched, marked closed and upserted, the payment and signature are
        /// written, and a single Commit follows before true is returned.
        /// </summary>
        public bool Close(int documentID, string signatureImageBase64)
        {
            using (var link = DbManager.CreateLink())
            using (var trans = link.Begin())
            {
                Document document = UnitOfWork.Instance.DocumentRepository.Get(documentID);
                document.IsClosed = true;
                UnitOfWork.Instance.DocumentRepository.Upsert(document);

                // When CanAddPayment is true, a contribution entry for the full gross value is
                // added, using the current profile's user, the default cash register from settings
                // and the document's payment form.
                if (document.CanAddPayment)
                {
                    CashRegister register = new CashRegister
                    {
                        EType = eCashRegisterType.Contribution, // Wpłata
                        DocumentId = documentID,
                        Amount = document.GrossValue,
                        CurrencyID = document.CurrencyId,
                        ClientId = document.BuyerClientId,
                        CreatorId = ProfileManager.Instance.Profile.AllarenUserID.Value,
                        EntryDate = DateTime.Now,
                        PaymentFormId = document.PaymentFormId,
                        RegistryId = SettingsManager.Current.DefaultCashRegister.Value,
                        Description = "Zapłata za " + document.FullNumber
                    };

                    register.SetUserChanged();
                    UnitOfWork.Instance.CashRegisterRepository.Upsert(register);
                }

                if (!string.IsNullOrEmpty(signatureImageBase64))
                {
                    ObjectFile file = new ObjectFile();
                    // The name comes from the current local time, with month, day, hour and minute
                    // padded to two digits, so month 3 and minute 7 become "03" and "07".
                    file.Name = string.Format(
                        "podpis_{0}{1}{2}_{3}{4}.png",
                        DateTime.Now.Year, DateTime.Now.Month.ToString().PadLeft(2, '0'), DateTime.Now.Day.ToString().PadLeft(2, '0'),
                        DateTime.Now.Hour.ToString().PadLeft(2, '0'), DateTime.Now.Minute.ToString().PadLeft(2, '0'));
                    file.Extension = "png";
                    file.Description = "Podpis przy zamknięciu dokumentu";
                    file.EType = PlikObiektuTyp.BMP;
                    // The base64 string is stored as the file content and attached to this
                    // document through EObjectDataType and ObjectId.
                    file.Content = signatureImageBase64;
                    file.EObjectDataType = TypDanychRekordu.FinanseDokument;
                    file.ObjectId = documentID;
                    file.SetUserChanged();

                    UnitOfWork.Instance.ObjectFileRepository.Upsert(file);
                }

                trans.Commit();

                return true;
            }
        }

        /// <summary>
        /// Usunięcie dokumentów starszych niż podana liczba dni
        /// </summary>
        /// <param name="exceptionIds"> wyjątki - tych nie usuwać, np. dokument faktura, bo rem_update jej bez zleceń nie usunie i będą braki</param>
        public void DeleteDocumentsOutOfDate(int delayInDays, HashSet<int> exceptionIds = null)
        {
            // The cut-off is delayInDays before now, time of day included. Only documents whose
            // Date1 is strictly earlier are removed.
            DateTime date = DateTime.Now - TimeSpan.FromDays(delayInDays);

            using (var link = this.CreateLink())
            {
                // The date filter runs in the query, and the exceptions are applied in memory
                // after ToList. A null exceptionIds excludes nothing.
                var toRemove = link.EntityQuery<Document>()
                    .Where(x => x.Date1 < date).ToList()
                    .Where(x => exceptionIds == null || !exceptionIds.Contains(x.Id.Value)).ToList();

                foreach (var item in toRemove)
                {
                    // Documents are deleted one at a time through Delete.
                    this.Delete(item);
                }
            }
        }
        protected override void OnDeleting(Document entity)
        {
            base.OnDeleting(entity);

            using (var link = DbManager.CreateLink())
            using (var trans = link.Begin())
            {
                // Removes every position of the document, in its own transaction and after the
                // base hook.
                var qd = new SqlQueryDelete("tb_document_position");
                qd.Where.AddEquals(qd.From.Column("document_id"), SqlExpression.Argument(entity.Id));
                DbManager.ExecuteNonQuery(qd);

                trans.Commit();
            }
        }

        protected override void OnDeleted(Document entity)
        {
            base.OnDeleted(entity);

            using (var link = DbManager.CreateLink())
            using (var trans = link.Begin())
            {
                // Cash register entries that pointed at the document are kept, but their
                // document_id is cleared.
                var qu = new SqlQueryUpdate("tb_cashregister");
                qu.Set.Add("document_id", SqlExpression.Argument(null));
                qu.Where.AddEquals(qu.Table.Column("document_id"), SqlExpression.Argument(entity.Id));
                DbManager.ExecuteNonQuery(qu);

                // Runs only for documents with a negative id, of kind Invoice or Receipt, while
                // offline numeration is on.
                if (entity.Id < 0 && entity.EKindId.In(EDocumentKind.Invoice, EDocumentKind.Receipt) && SettingsManager.Current.DocumentsOfflineNumeration)
                {
                    // gdy usunięto offlinowy dokument to przywróć 'ostatnia nr tego typu' dokumentu

                    // analogiczny kod w rem_update
                    DocumentHelper.ResolveInfix(SettingsManager.DocumentsNumerationAdditionalInfix);
                    int separator = string.IsNullOrEmpty(entity.FullNumber) ? -1 : entity.FullNumber.IndexOf('/');
                    // The counter key is the text after the first '/' of FullNumber, which matches
                    // the "{Number}/{pattern}" form OnUpdating builds. If there is no separator
                    // after position 0, the pattern is generated again from kind and infix.
                    var number = DbManager.GetByKey<DocumentNumber>(separator > 0 ? entity.FullNumber.Substring(separator + 1) : DocumentHelper.GenerateNumberPattern(entity.EKindId, entity.Infix));

                    // A number is handed back only if this document holds the last one issued:
                    // with NextNumber 8, only Number 7 qualifies, and NextNumber becomes 7. The
                    // inner test keeps NextNumber at least FirstNumber and at least 1 after the
                    // decrement.
                    if (number != null && entity.Number == number.NextNumber - 1)
                    {
                        if (number.NextNumber > 1 && number.FirstNumber < number.NextNumber)
                        {
                            number.NextNumber--;
                            EntityTable.Update(link, new[] { number }, ELMEVEX.Data.DB.Utils.DbTableChangerExecuteMode.Upsert);
                        }
                    }
                }

                trans.Commit();
            }
        }

        protected override void OnDeletedList(int[] keys, bool except = false)
        {
            base.OnDeletedList(keys, except);

            // With null or empty keys no condition is added, so every row of tb_document_position
            // is deleted. Otherwise except inverts the IN test, which removes the positions of all
            // documents not in keys.
            var qd = new SqlQueryDelete("tb_document_position");
            if (keys != null && keys.Length > 0)
            {
                SqlCondition where = SqlExpression.In(qd.From.Column("document_id"), keys);
                if (except)
                    qd.Where.Add(SqlExpression.Not(where));
                else
                    qd.Where.Add(where);
            }

            DbManager.ExecuteNonQuery(qd);
        }

        protected override void OnIdChanged(Document entity, int oldId)
        {
            base.OnIdChanged(entity, oldId);

            // Moves the positions from oldId to the document's new Id, so they stay attached after
            // the key change.
            var qu = new SqlQueryUpdate("tb_document_position");
            qu.Set.Add("document_id", SqlExpression.Argument(entity.Id));
            qu.Where.AddEquals(qu.Table.Column("document_id"), SqlExpression.Argument(oldId));
            DbManager.ExecuteNonQuery(qu);
        }

        protected override void OnUpdating(Document entity)
        {
            // SpecifyKind marks the dates as local time without shifting their values.
            entity.Date1 = DateTime.SpecifyKind(entity.Date1, DateTimeKind.Local);
            entity.Date2 = DateTime.SpecifyKind(entity.Date2, DateTimeKind.Local);
            entity.PaymentDate = DateTime.SpecifyKind(entity.PaymentDate, DateTimeKind.Local);

            // Numbering applies only to new documents with no Id yet, of kind Invoice or Receipt,
            // while offline numeration is on.
            if (!entity.Id.HasValue && entity.EKindId.In(EDocumentKind.Invoice, EDocumentKind.Receipt) && SettingsManager.Current.DocumentsOfflineNumeration)
            {
                entity.Infix = DocumentHelper.ResolveInfix(SettingsManager.DocumentsNumerationAdditionalInfix);
                entity.Series = SettingsManager.Current.DocumentSerie.Trim();
                entity.Year = DateTime.Now.Year;

                string numberPattern = DocumentHelper.GenerateNumberPattern(entity.EKindId, entity.Infix);
                var number = DbManager.GetByKey<DocumentNumber>(numberPattern);

                // With an existing counter, the document takes NextNumber and the counter
                // advances: NextNumber 5 gives Number 5, FullNumber "5/{pattern}" and a stored
                // NextNumber of 6. Without one, numbering starts at 1 and a counter with
                // NextNumber 2 is created.
                if (number != null)
                {
                    entity.Number = number.NextNumber;
                    number.NextNumber++;
                }
                else
                {
                    entity.Number = 1;
                    number = new DocumentNumber() { Pattern = numberPattern, FirstNumber = 1, NextNumber = 2 };
                }

                entity.FullNumber = $"{entity.Number}/{numberPattern}";

                // The counter is upserted and committed in its own transaction before
                // base.OnUpdating runs.
                using (var link = this.CreateLink())
                using (var trans = link.Begin())
                {
                    EntityTable.Update(link, new[] { number }, ELMEVEX.Data.DB.Utils.DbTableChangerExecuteMode.Upsert);
                    trans.Commit();
                }
            }

            base.OnUpdating(entity);
        }

        public override int Upsert(IEnumerable<Document> entities)
        {
            IList<Document> created = new List<Document>();
            foreach (Document document in entities)
            {
                // Every receipt is set to IsGrossIssued before saving.
                if (document.EKindId == EDocumentKind.Receipt)
                    document.IsGrossIssued = true;

                // Documents not yet created are noted before the base Upsert. After it, their Id
                // is read to build the EventReference.
                if (!document.IsCreated())
                    created.Add(document);
            }

            int result = base.Upsert(entities);

            foreach (Document doc in created)
            {
                if (doc.EventId != null)
                {
                    var reference = new EventReference()
                    {
                        EReferenceType = TypDanychRekordu.FinanseDokument,
                        EventId = doc.EventId.Value,
                        ReferenceId = doc.Id.Value
                    };
                    reference.SetUserChanged();
                    UnitOfWork.Instance.EventReferenceRepository.Upsert(reference);
                }
            }

            // Returns the base Upsert's result, which does not count the event references added
            // here.
            return result;
        }
    }
}
