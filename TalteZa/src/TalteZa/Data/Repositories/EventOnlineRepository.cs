/*
 * Reads and writes CRM events through the remote API user context
 * (`ProfileManager.Instance.Api.VendoUserContext`), not a local store. Single reads go through
 * GetCore, which fetches one event card, records client and order names in ListLookupManager,
 * attaches a linked mail and then loads the event's case or parent event recursively. Upsert
 * passes each entity through OnUpdating to mark its dates as local time, then either updates the
 * event or inserts it, adding a priority afterwards when one is set. The list methods build a
 * query with VendoQueryHelper and return lazy lists that page through the same Lista call, mapping
 * each record with VendoMapper.
 */
namespace TalteZa.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Vendo.API.DTO;
    using Vendo.API.DTO.CRM;
    using Allaren.Data.Integration;
    using Allaren.Data.Repositories;
    using TalteZa.Data.Integration;
    using TalteZa.Entities;
    using TalteZa.Models.CRM;
    using TalteZa.Modules.UserFields;
    using Allaren.UI;
    using Allaren.Logic;
    using ELMEVEX;
    using ELMEVEX.Utils;

    public class EventOnlineRepository : Repository<Event>, IEventRepository, IEventSummaryRepository
    {
        public override Allaren.API.DTO.TypDanychRekordu? DataType => Allaren.API.DTO.TypDanychRekordu.Zdarzenie;

        /// <summary>
        /// Only the first key is used and it must be a boxed int: an empty array throws
        /// IndexOutOfRangeException and any other type throws InvalidCastException.
        /// </summary>
        public override Event Get(params object[] key)
        {
            int id = (int)key[0];
            return GetCore(id);
        }

        public override int Upsert(IEnumerable<Event> entities)
        {
            foreach (var entity in entities)
            {
                OnUpdating(entity);
                // Events that IsInVendo reports are updated; all others are inserted as new
                // records.
                if (entity.IsInVendo())
                {
                    ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Aktualizuj(entity.UpdateEvent());
                    // The case is sent as a second update only when it has at least one user
                    // field; a null UserFields counts as none.
                    if (entity.Case != null && entity.Case.UserFields?.Count > 0)
                    {
                        ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Aktualizuj(entity.Case.UpdateEvent());
                    }
                }
                else
                {
                    var toInsert = entity.CreateEvent();
                    var newKind = DbDictionaries.GetEventKind(entity.KindId);
                    // The kind's settings decide whether the insert also creates a case, and that
                    // case uses the kind's DefautCaseKind; both conditions must hold.
                    if(newKind.CreateCaseWithCreatingEvent && newKind.DefautCaseKind != null)
                    {
                        toInsert.UtworzWRamachSprawy = true;
                        toInsert.SprawaRodzajID = newKind.DefautCaseKind;
                    }
                    // The returned ID is written back so the caller's entity and the SetPriority
                    // call below both refer to the new record.
                    entity.Id = ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Dodaj(toInsert).ID;
                    if (entity.Priority != null)
                    {
                        // Priority is set by a separate call because it needs the ID assigned by
                        // Dodaj; the update branch never calls SetPriority.
                        SetPriority(entity.Id.Value, entity.Priority.Value, false, false);
                    }
                }

                OnUpdated(entity);
            }

            // Returns the number of entities passed in, not a count confirmed by the API.
            return entities.Count();
        }

        public override bool Delete(Event entity)
        {
            Guard.ArgumentNotNull(entity, "entity");

            // An event that has never been saved has no ID to delete, so it throws instead of
            // returning false.
            if (entity.Id == null)
            {
                throw new Exception();
            }

            // Any exception from the API call is turned into a false result, so callers get no
            // error details.
            try
            {
                ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Usun(entity.Id.Value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public Event[] GetDisplays(params object[] keys)
        {
            // Keys must all be ints or Cast throws; the query uses
            // ListaZdarzenFiltrSpraw.Wszystkie, so events of every filter type are returned.
            return ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Lista(VendoQueryHelper.GetEventDisplayQuery(keys.Cast<int>().ToArray(), ListaZdarzenFiltrSpraw.Wszystkie)).Rekordy.Select(VendoMapper.ReadEventDisplay).ToArray();
        }

        public IList<EventListItemModel> GetEventList(int? userId, int? clientId, int? orderId, DateTimeInterval? interval = null, string searchFilter = null, EventListFilter filter = null)
        {
            // Records are fetched page by page through the callback as the list is read, filtered
            // with ZdarzeniaBezSpraw.
            return VendoApiLazyList.Create<EventListItemModel, ZdarzenieDTO, ZdarzenieZapytanieDTO>(VendoQueryHelper.GetEventOnlineListQuery(userId, clientId, orderId, interval, searchFilter, filter, ListaZdarzenFiltrSpraw.ZdarzeniaBezSpraw), (dto, request) => ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Lista(dto, request), VendoMapper.ReadEventListItem);
        }

        public IList<EmailListItemModel> GetEmailList(EMailType type, string searchFilter = null, EmailListFilter filter = null)
        {
            return VendoApiLazyList.Create<EmailListItemModel, ZdarzenieDTO, ZdarzenieZapytanieDTO>(VendoQueryHelper.GetEventMailQuery(type, searchFilter, filter), (dto, request) => ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Lista(dto, request), x => VendoMapper.ReadEmailListItem(x, type));
        }

        public IList<EventChildListItemModel> GetEventInCaseList(int caseId)
        {
            return VendoApiLazyList.Create<EventChildListItemModel, ZdarzenieDTO, ZdarzenieZapytanieDTO>(VendoQueryHelper.GetEventInCase(caseId), (dto, request) => ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Lista(dto, request), VendoMapper.ReadEventIChildListItem);
        }

        public IList<EventChildListItemModel> GetChildEventsList(int parentEventId)
        {
            // Orders a flat set of child rows depth-first: each parent is followed directly by its
            // children, and siblings are sorted by OrdinalNumber.
            IList<EventChildListItemModel> GetListInFlatTreeOrder(IList<EventChildListItemModel> source)
            {
                // Rows with a null ParentEventId are grouped under key 0.
                var groups = source.GroupBy(x => x.ParentEventId.GetValueOrDefault()).OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.OrderBy(l => l.OrdinalNumber).ToList());
                IList<EventChildListItemModel> results = new List<EventChildListItemModel>();
                void FindChildren(int parentId)
                {
                    if (groups.TryGetValue(parentId, out var items))
                    {
                        foreach (var item in items)
                        {
                            results.Add(item);
                            FindChildren(item.Id);
                        }
                    }
                }
                // An empty result gives an empty list instead of calling Min on no groups.
                if (groups.Count > 0)
                {
                    // The smallest parent key is the root. For example, rows 7 (parent 3, ordinal
                    // 1), 8 (parent 3, ordinal 2) and 9 (parent 7, ordinal 1) come out as 7, 9, 8.
                    // Rows that cannot be reached from that root are left out.
                    FindChildren(groups.Min(x => x.Key));
                }
                return results;
            }
            var temp = ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Lista(VendoQueryHelper.GetChildEventsList(parentEventId)).Rekordy.Select(VendoMapper.ReadEventIChildListItem).ToList();
            return GetListInFlatTreeOrder(temp);
        }

        public IEnumerable<Event> GetByDatesRange(DateTimeInterval range, int? ownerEmployeeId, bool inRealization = true, bool canceled = false, bool executed = false)
        {
            Guard.ArgumentNotNull(range, "range");

            // Mail is not loaded for range lists, so ReadEvent gets null for it.
            return VendoApiLazyList.Create<Event, ZdarzenieDTO, ZdarzenieZapytanieDTO>(VendoQueryHelper.GetEventListRangeQuery(range, ownerEmployeeId, inRealization, canceled, executed), (dto, request) => ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Lista(dto, request), x => VendoMapper.ReadEvent(x, null));
        }

        /// <summary>
        /// Exactly one mode is applied, checked in the order priority, highest, lowest; if none is
        /// given it throws InvalidOperationException.
        /// </summary>
        public void SetPriority(int id, int? priority = null, bool highest = false, bool lowest = false)
        {
            var dto = new ZdarzeniePriorytetZmianaDTO
            {
                ZdarzenieID = id,
                PriorytetTyp = ZdarzeniePriorytetTyp.ConvertedEventPriority
            };
            if (priority != null)
            {
                // Values below 1 are raised to 1, so 0 or -5 is sent as 1.
                if (priority.Value <= 1)
                {
                    priority = 1;
                }
                dto.Argument = priority.Value;
                dto.ZmianaTyp = ZdarzeniePriorytetZmianaTyp.Ustaw;
            }
            else if (highest)
            {
                dto.ZmianaTyp = ZdarzeniePriorytetZmianaTyp.DostosujDoNajwyzszego;
            }
            else if (lowest)
            {
                dto.ZmianaTyp = ZdarzeniePriorytetZmianaTyp.DostosujDoNajnizszego;
            }
            else
                throw new InvalidOperationException("Invalid arguments");
            ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.UstawPriorytet(dto);
        }

        private Event GetCore(int id, ListaZdarzenFiltrSpraw type = ListaZdarzenFiltrSpraw.ZdarzeniaBezSpraw)
        {
            // Takes the first matching card; when the query finds nothing, the method returns
            // null.
            var temp = ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Lista(VendoQueryHelper.GetEventOnlineCardQuery(id, type, true)).UserFields(this).Rekordy.FirstOrDefault();

            if (temp == null)
            {
                return null;
            }

            // The client and order names from the card are stored in ListLookupManager under their
            // IDs.
            if (temp.KlientID != null)
            {
                ListLookupManager.Set(TypDanychRekordu.Kontrahent, temp.KlientID, temp.KlientNazwa);
            }
            if (temp.ZlecenieID != null)
            {
                ListLookupManager.Set(TypDanychRekordu.Zlecenie, temp.ZlecenieID.Value, temp.ZlecenieNumer);
            }

            MailDTO mail = null;
            // A mail is fetched only when the event links one; otherwise ReadEvent receives null.
            if (temp.MailID != null)
            {
                mail = ProfileManager.Instance.Api.VendoUserContext.CRMMail.Lista(VendoQueryHelper.GetMailQuery(temp.MailID.Value)).FirstOrDefault();
            }
            var result = VendoMapper.ReadEvent(temp, mail);
            // A case takes precedence over a parent. The case is loaded with
            // TylkoZdarzeniaNaSprawie and the parent with Wszystkie, and each of these loads can
            // recurse again.
            if (result.CaseId != null)
            {
                result.Case = GetCore(result.CaseId.Value, ListaZdarzenFiltrSpraw.TylkoZdarzeniaNaSprawie);
            }
            else if (result.ParentId != null)
            {
                result.Parent = GetCore(result.ParentId.Value, ListaZdarzenFiltrSpraw.Wszystkie);
            }
            return result;
        }

        public IList<CaseProcedureModel> GetCaseProcedureList()
        {
            return VendoApiLazyList.Create<CaseProcedureModel, ProceduraSprawyDTO, ProceduraSprawyZapytanieDTO>(VendoQueryHelper.GetCaseProcedureQuery(), ProfileManager.Instance.Api.VendoUserContext.CRMSprawy.ProcedurySpraw, VendoMapper.ReadCaseProcedureListitem);
        }

        public EventSummaryModel GetSummary(int? userId, int? clientId, int? orderId, DateTimeInterval? interval = null, string searchFilter = null, EventListFilter filter = null)
        {
            // Uses the same query as GetEventList but asks only for the summary and its three
            // counters, so no records are returned.
            var query = VendoQueryHelper.GetEventOnlineListQuery(userId, clientId, orderId, interval, searchFilter, filter, ListaZdarzenFiltrSpraw.ZdarzeniaBezSpraw);
            query.TylkoPodsumowanie = true;
            query.ZwracanePola = new[] { "LiczbaWRealizacji", "LiczbaWykonanych", "LiczbaAnulowanych" };
            var result = ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Lista(query);
            var summary = result.Podsumowanie;
            return new EventSummaryModel
            {
                RecordCount = result.Cursor.LiczbaWszystkichRekordow,
                InRealizationCount = summary.LiczbaWRealizacji,
                ExecutedCount = summary.LiczbaWykonanych,
                CanceledCount = summary.LiczbaAnulowanych
            };
        }

        /// <summary>
        /// SpecifyKind changes only the Kind flag, not the clock value: 10:00 Unspecified becomes
        /// 10:00 Local.
        /// </summary>
        protected override void OnUpdating(Event entity)
        {
            if (entity.Start != null)
            {
                entity.Start = DateTime.SpecifyKind(entity.Start.Value, DateTimeKind.Local);
            }
            if(entity.Finish != null)
            {
                entity.Finish = DateTime.SpecifyKind(entity.Finish.Value, DateTimeKind.Local);
            }
            if (entity.Deadline != null)
            {
                entity.Deadline = DateTime.SpecifyKind(entity.Deadline.Value, DateTimeKind.Local);
            }
            base.OnUpdating(entity);
        }
    }
}
