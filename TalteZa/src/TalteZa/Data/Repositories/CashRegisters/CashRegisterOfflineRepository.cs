/*
 * Stores cash register entries in the local database. It builds the filtered entry list, ties
 * entries to documents, numbers new entries and cancels entries. New entries with a DocumentId add
 * their Amount to that document's PaidValue before the base upsert, and Storno subtracts it again.
 * When offline numbering is on, OnUpdating takes the next number from a DocumentNumber counter
 * keyed by a date-based pattern. OnDeleted gives the number back if the deleted entry held the
 * latest one. Patterns come from GenerateNumberPattern, so numbering restarts for each infix, type
 * and calendar day.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ELMEVEX.Data;
using ELMEVEX.Data.DB;
using ELMEVEX.Data.DB.Entity;
using ELMEVEX.Data.DB.Utils;
using Vendo.API.DTO.Platnosci;
using TalteZa.Data.Settings;
using TalteZa.Modules.CashRegisters;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Entities;
using TalteZa.Models.CashRegisters;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.CashRegisters
{
    public class CashRegisterOfflineRepository : OfflineRepository<CashRegister, CashRegisterTable>, ICashRegisterRepository
    {

        public IList<CashRegisterListItemModel> GetCashRegisterList(string searchFilter = null, CashRegisterListsFilter filter = null)
        {
            // searchRules is filled by the AddToSearchFilter calls while columns are selected, so
            // the select list must be built before the search condition below uses these rules.
            List<ELMEVEX.Sql.SqlSearchFilerRule> searchRules = new List<ELMEVEX.Sql.SqlSearchFilerRule>();

            ELMEVEX.Sql.SqlQuerySelect query = new ELMEVEX.Sql.SqlQuerySelect();
            CashRegisterTable cashRegisterTable = query.From.Add<CashRegisterTable>();
            CurrencyTable currencyTable = query.Join.AddOn<CurrencyTable>(ELMEVEX.Sql.SqlClauseJoinEntryType.LeftJoin, x => x.Id, cashRegisterTable.CurrencyId);
            ClientTable clientTable = query.Join.AddOn<ClientTable>(ELMEVEX.Sql.SqlClauseJoinEntryType.LeftJoin, x => x.Id, cashRegisterTable.ClientId);
            PaymentFormTable paymentFormTable = query.Join.AddOn<PaymentFormTable>(ELMEVEX.Sql.SqlClauseJoinEntryType.LeftJoin, x => x.Id, cashRegisterTable.PaymentFormId);

            query.Select.Add(cashRegisterTable.Id, "Id");
            query.Select.Add(currencyTable.Code, "Currency");
            query.Select.Add(cashRegisterTable.Amount, "Amount");
            // Only contractor name, description, payment form name and number are searchable; each
            // is registered with the "Lower" option.
            query.Select.Add(clientTable.Name, "Contractor").AddToSearchFilter(searchRules, "Lower");
            query.Select.Add(cashRegisterTable.EntryDate, "Date");
            query.Select.Add(cashRegisterTable.Description, "Description").AddToSearchFilter(searchRules, "Lower");
            query.Select.Add(paymentFormTable.Name, "PaymentForm").AddToSearchFilter(searchRules, "Lower");
            query.Select.Add(cashRegisterTable.Number, "Number").AddToSearchFilter(searchRules, "Lower");
            query.Select.Add(cashRegisterTable.State, "State");
            query.Select.Add(cashRegisterTable.Type, "Type");
            query.Select.Add(cashRegisterTable.DocumentId, "DocumentId");

            if (!string.IsNullOrWhiteSpace(searchFilter))
            {
                query.Where.Add(ELMEVEX.Sql.SqlExpression.SearchFilter(searchFilter, searchRules));
            }

            // With visibility taken from the employee profile, every list is limited to the
            // register in DefaultCashRegister, whatever filter is passed.
            if (SettingsManager.Current.CashRegisterVisibility == CashRegisterVisibility.TakenFromEmployeeProfile)
            {
                query.Where.AddEquals(cashRegisterTable.RegistryId, ELMEVEX.Sql.SqlExpression.Argument(SettingsManager.Current.DefaultCashRegister));
            }

            if (filter != null)
            {
                // Start is inclusive and End is exclusive, so Start 1 March and End 2 March give
                // only entries dated 1 March.
                if (filter.Start != null)
                    query.Where.Add(cashRegisterTable.EntryDate.IsGreaterOrEqual(ELMEVEX.Sql.SqlExpression.Argument(filter.Start.Value)));
                if (filter.End != null)
                    query.Where.Add(cashRegisterTable.EntryDate.IsLess(ELMEVEX.Sql.SqlExpression.Argument(filter.End.Value)));
                if (filter.RegistryId != null)
                    query.Where.AddEquals(cashRegisterTable.RegistryId, ELMEVEX.Sql.SqlExpression.Argument(filter.RegistryId.Value));
            }

            return new DbCursorList<CashRegisterListItemModel>(DbManager.CursorManager.CreateCursor(query), true);
        }

        /// <summary>
        /// Before saving, adjusts the documents linked to new entries. Everything runs inside one
        /// link and transaction, which is committed only after base.Upsert returns. An exception
        /// thrown before that, such as a missing document, leaves the transaction uncommitted.
        /// </summary>
        public override int Upsert(IEnumerable<CashRegister> entities)
        {
            using (var dbLink = DbManager.CreateLink())
            {
                using (var transaction = dbLink.Begin())
                {
                    foreach (var cash in entities)
                    {
                        // Only entries for which IsCreated() is false change a document, so
                        // entries already created do not add their amount again.
                        if (!cash.IsCreated())
                        {
                            if (cash.DocumentId.HasValue)
                            {
                                var document = UnitOfWork.Instance.DocumentRepository.Get(cash.DocumentId);
                                if (document == null)
                                {
                                    throw new Exception("Nie znaleziono dokumentu.");
                                }
                                document.PaidValue += cash.Amount;
                                UnitOfWork.Instance.DocumentRepository.Upsert(document);

                                // Remained is what is still unpaid on the document, capped at this
                                // entry's amount. Example: GrossValue 100, PaidValue 30 and Amount
                                // 50 make PaidValue 80, so Remained is min(20, 50), which is 20.
                                cash.Remained = Math.Min(document.GrossValue - document.PaidValue, cash.Amount);
                            }
                        }
                    }

                    var result = base.Upsert(entities);
                    transaction.Commit();
                    return result;
                }
            }
        }

        protected override void OnDeleted(CashRegister entity)
        {
            base.OnDeleted(entity);

            using (var dbLink = DbManager.CreateLink())
            {
                using (var transaction = dbLink.Begin())
                {
                    // The counter is rolled back only for entries with a negative Id, and only
                    // while offline numbering is enabled.
                    if ((entity.Id < 0) && SettingsManager.Current.CashRegisterOfflineNumeration)
                    {
                        // The pattern is read back from the stored number by cutting at the last
                        // '/', so "0315/KP/7" gives "0315/KP". If there is no separator, or it is
                        // at position 0, the pattern is built again from today's date.
                        int separator = string.IsNullOrEmpty(entity.Number) ? -1 : entity.Number.LastIndexOf('/');
                        var pattern = separator > 0 ? entity.Number.Substring(0, separator) : GenerateNumberPattern(entity.Infix, entity.EType);

                        var number = DbManager.GetByKey<DocumentNumber>(pattern);
                        if (number != null)
                        {
                            // The counter goes back only when the deleted entry holds the last
                            // number issued. Example: NextNumber 5 and ShortNumber 4 make
                            // NextNumber 4, while ShortNumber 3 leaves the counter unchanged.
                            if ((entity.ShortNumber == (number.NextNumber - 1)) && (number.NextNumber > 1) && (number.FirstNumber < number.NextNumber))
                            {
                                number.NextNumber--;
                                EntityTable.Update(dbLink, new[] { number }, DbTableChangerExecuteMode.OverrideIt);
                            }
                        }
                    }

                    transaction.Commit();
                }
            }
        }

        protected override void OnUpdating(CashRegister entity)
        {
            // Numbers are given only to entries with no Id yet, and the infix is taken from
            // settings at that moment.
            if (!entity.Id.HasValue && SettingsManager.Current.CashRegisterOfflineNumeration)
            {
                entity.Infix = SettingsManager.Current.CashRegisterOfflineNumerationInfix;
                string pattern = GenerateNumberPattern(entity.Infix, entity.EType);

                DocumentNumber number = DbManager.GetByKey<DocumentNumber>(pattern);
                if (number != null)
                {
                    // An existing counter hands out its NextNumber and then moves on by one.
                    entity.ShortNumber = number.NextNumber;
                    number.NextNumber++;
                }
                else
                {
                    // The first entry for a pattern gets number 1, and a new counter is created
                    // already pointing at 2.
                    entity.ShortNumber = 1;
                    number = new DocumentNumber
                    {
                        Pattern = pattern,
                        FirstNumber = 1,
                        NextNumber = 2
                    };
                }
                // The full number is the pattern, a slash and the short number; pattern "0315/KP"
                // with short number 1 gives "0315/KP/1".
                entity.Number = string.Format("{0}/{1}", pattern, entity.ShortNumber);

                using (var dbLink = CreateLink())
                {
                    using (var transaction = dbLink.Begin())
                    {
                        // The counter is saved in its own transaction before base.OnUpdating runs.
                        // The same call writes both a new counter and an existing one.
                        EntityTable.Update(dbLink, new[] { number }, DbTableChangerExecuteMode.OverrideIt);

                        transaction.Commit();
                    }
                }
            }

            base.OnUpdating(entity);
        }

        /// <summary>
        /// Cancels an entry by marking it IsStorno with the Storno state and saving it. If it is
        /// linked to a document, its Amount is taken back off that document's PaidValue, all in one
        /// transaction.
        /// </summary>
        public void Storno(int cashRegisterId)
        {
            using (var dbLink = DbManager.CreateLink())
            {
                using (var transaction = dbLink.Begin())
                {
                    var entity = UnitOfWork.Instance.CashRegisterRepository.Get(cashRegisterId);

                    entity.IsStorno = true;
                    entity.EState = StanPlatnosci.Storno;

                    UnitOfWork.Instance.CashRegisterRepository.Upsert(entity);

                    if (entity.DocumentId.HasValue)
                    {
                        var document = UnitOfWork.Instance.DocumentRepository.Get(entity.DocumentId.Value);
                        if (document == null)
                        {
                            throw new Exception("Nie znaleziono dokumentu.");
                        }
                        document.PaidValue -= entity.Amount;
                        UnitOfWork.Instance.DocumentRepository.Upsert(document);
                    }

                    transaction.Commit();
                }
            }
        }

        public void DeleteCashRegistersOutOfDate(int delayInDays, HashSet<int> exceptionIds = null)
        {
            using (var dbLink = CreateLink())
            {
                // Example: delayInDays 30 removes entries dated more than 30 days before the
                // current moment. The date test runs in the query, while the exception ids are
                // checked in memory after loading.
                DateTime limit = DateTime.Now - TimeSpan.FromDays(delayInDays);
                var forDelete = dbLink.EntityQuery<CashRegister>().Where(x => x.EntryDate < limit).
                    ToList().
                    Where(x => exceptionIds == null || !exceptionIds.Contains(x.Id.Value)).
                    ToList();

                foreach (var entity in forDelete)
                {
                    // Entries are deleted one at a time through Delete.
                    Delete(entity);
                }
            }
        }

        public string GenerateNumberPattern(string infix, eCashRegisterType type)
        {
            // Contribution gives "KP"; every other type gives "KW".
            string title = type == eCashRegisterType.Contribution ? "KP" : "KW";

            if (string.IsNullOrEmpty(infix))
            {
                // Month and day are padded to two digits. On 15 March a Draw entry gives
                // "0315/KW", or "A/0315/KW" with infix "A".
                return string.Format("{0:00}{1:00}/{2}", DateTime.Now.Month, DateTime.Now.Day, title);
            }

            return string.Format("{0}/{1:00}{2:00}/{3}", infix, DateTime.Now.Month, DateTime.Now.Day, title);
        }
    }
}
