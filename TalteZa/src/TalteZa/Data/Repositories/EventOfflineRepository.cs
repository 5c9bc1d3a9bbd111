/*
 * Reads and filters event records for the offline data store and fills in their related objects.
 * Get loads one event by key through the base repository, then attaches its mail and case and
 * registers a client name lookup. GetEventList and GetByDatesRange build SQL queries: the first
 * returns list rows joined with client data, and the second returns whole events. OnUpdating
 * normalises date kinds before the base update runs. Several interface members throw
 * NotSupportedException here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using Vendo.API.DTO;
using Vendo.API.DTO.CRM;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using Allaren.UI;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
    public class EventOfflineRepository : OfflineRepository<Event, EventTable>, IEventRepository
    {
        public override Event Get(params object[] key)
        {
            // A null from the base lookup is passed straight back, so none of the related data
            // below is loaded for a missing key.
            var e = base.Get(key);
            if (e == null)
                return null;
            if (e.MailId != null)
                e.Mail = UnitOfWork.Instance.MailRepository.Get(e.MailId.Value) ?? new Mail();
            //zdarzenia z Case_id = null powodują błąd
            if (e.CaseId != null)
            {
                try
                {
                    // The case is itself loaded as an Event through the unit of work's event
                    // repository. Errors here are swallowed only when the active profile is an
                    // example profile and are rethrown in every other case.
                    e.Case = UnitOfWork.Instance.EventRepository.Get(e.CaseId.Value);
                }
                catch
                {
                    //jeśli jakiś błąd podczas ładowania notatki w przykładzie to ignoruj
                    if (ProfileManager.Instance.Profile.IsExample)
                    {
                    }
                    else
                        throw;
                }
            }
            if (e.ClientId != null)
                ListLookupManager.Set(TypDanychRekordu.Klient, e.ClientId.Value,
                    () => UnitOfWork.Instance.ClientRepository.GetName(e.ClientId.Value));
            return e;
        }

        public IList<EventListItemModel> GetEventList(int? userId, int? clientId, int? orderId,
            DateTimeInterval? interval = null,
            string searchFilter = null,
            EventListFilter filter = null
        )
        {
            // Columns marked with AddToSearchFilter below are collected into this list, and a
            // non-blank searchFilter is later matched against them: subject, description, client
            // code and client name.
            var filters = new List<SqlSearchFilerRule>();
            var q = new SqlQuerySelect();
            var e = q.From.Add<EventTable>();
            var c = q.Join.AddOn<ClientTable>(SqlClauseJoinEntryType.LeftOuterJoin, x => x.Id, e.ClientId);
            q.Select.Add(e.Id, "Id");
            q.Select.Add(e.Start, "Start");
            q.Select.Add(e.Finish, "End");
            q.Select.Add(e.Deadline, "Deadline");
            q.Select.Add(e.Topic, "Subject").AddToSearchFilter(filters, "Lower");
            q.Select.Add(e.Description, "Description").AddToSearchFilter(filters, "Lower");
            q.Select.Add(e.Priority, "Priority");
            q.Select.Add(e.Number, "Number");
            q.Select.Add(e.KindId, "KindId");
            q.Select.Add(e.OwnerEmployeeId, "OwnerEmployeeId");
            q.Select.Add(c.Id, "ClientId");
            q.Select.Add(c.Code, "ClientCode").AddToSearchFilter(filters, "Lower");
            q.Select.Add(c.Name, "ClientName").AddToSearchFilter(filters, "Lower");
            // Only event kinds below 10000 are listed, whatever filters the caller passes.
            q.Where.Add(e.KindId.IsLess(10000));
            if (clientId != null)
                q.Where.Add(e.ClientId.AreEquals(clientId));
            if (orderId != null)
                q.Where.Add(e.OrderId.AreEquals(orderId));
            if (interval != null)
                q.Where.AddIntervalIntersects(e.Start, e.Finish, interval.Value.Start, interval.Value.End);
            if (filter != null)
            {
                if (filter.Kind != null)
                    q.Where.AddEquals(e.KindId, filter.Kind.Value);
            }
            if (!string.IsNullOrWhiteSpace(searchFilter))
                q.Where.Add(SqlExpression.SearchFilter(searchFilter, filters));
            if (interval != null)
            {
                q.OrderBy.Add(e.Start);
                q.OrderBy.Add(e.Finish);
            }
            else
            {
                // Without an interval, rows that have a priority come first, because the CASE
                // gives 1 for non-null and sorts descending. They are then ordered by priority
                // ascending. For example, priorities null, 3 and 1 come out as 1, 3, null.
                q.OrderBy.Add(SqlExpression.LiteralExpression("CASE WHEN {0}.priority IS NULL THEN 0 ELSE 1 END", e),
                    SqlClauseOrderByEntryType.Descending);
                q.OrderBy.Add(e.Priority);
            }

            return new DbCursorList<EventListItemModel>(DbManager.CursorManager.CreateCursor(q), true);
        }

        public IEnumerable<Event> GetByDatesRange(DateTimeInterval range, int? ownerEmployeeId, bool inRealization = true, bool canceled = false, bool executed = false)
        {
            using (var l = CreateLink())
            {
                var q = new SqlQuerySelect();
                var t = q.From.Add<EventTable>();
                q.Select.AddAll();
                // The range test is containment rather than overlap: both Start and Finish must
                // fall within range.Start to range.End.
                q.Where.Add(t.Start.IsGreaterOrEqual(range.Start));
                q.Where.Add(t.Finish.IsLessOrEqual(range.End));
                if (ownerEmployeeId.HasValue)
                    q.Where.AddEquals(t.OwnerEmployeeId, ownerEmployeeId.Value);
                {
                    var selectState = new List<ZdarzenieStanRealizacji>();
                    if (inRealization)
                        selectState.Add(ZdarzenieStanRealizacji.WRealizacji);
                    if (canceled)
                        selectState.Add(ZdarzenieStanRealizacji.Anulowane);
                    if (executed)
                        selectState.Add(ZdarzenieStanRealizacji.Zrealizowane);
                    // With every flag false, no state condition is added, so events in all
                    // realization states are returned. The defaults select only in-realization
                    // events.
                    if (selectState.Any())
                        q.Where.AddIn(t, t.RealizationState.ColumnName, selectState.Select(x => (int) x).ToArray());
                }
                return l.Execute<Event>(q);
            }
        }

        public int[] GetCaseIds()
        {
            // Returns each non-null case id once, read straight from tb_event with raw SQL.
            return DbManager.ExecuteColumn<int>("SELECT DISTINCT case_id FROM tb_event WHERE case_id IS NOT NULL").ToArray();
        }

        protected override void OnUpdating(Event entity)
        {
            // SpecifyKind relabels the value as Local without shifting the clock time, so 10:00
            // Unspecified stays 10:00. The same applies to Finish and Deadline below.
            if (entity.Start != null)
                entity.Start = DateTime.SpecifyKind(entity.Start.Value, DateTimeKind.Local);
            if (entity.Finish != null)
                entity.Finish = DateTime.SpecifyKind(entity.Finish.Value, DateTimeKind.Local);
            if (entity.Deadline != null)
                entity.Deadline = DateTime.SpecifyKind(entity.Deadline.Value, DateTimeKind.Local);
            // The base update logic runs only after all three dates have been relabelled.
            base.OnUpdating(entity);
        }

        protected override void OnDeletedList(int[] keys, bool except = false)
        {
        }

        public void SetPriority(int id, int? priority, bool highest = false, bool lowest = false)
        {
            // Callers must not use this member or the four below on this repository, since each of
            // them throws NotSupportedException.
            throw new NotSupportedException();
        }

        public IList<EmailListItemModel> GetEmailList(EMailType type, string searchFilter = null, EmailListFilter filter = null)
        {
            throw new NotSupportedException();
        }

        public IList<EventChildListItemModel> GetEventInCaseList(int caseId)
        {
            throw new NotSupportedException();
        }

        public IList<EventChildListItemModel> GetChildEventsList(int parentEventId)
        {
            throw new NotSupportedException();
        }

        public IList<CaseProcedureModel> GetCaseProcedureList()
        {
            throw new NotSupportedException();
        }
    }
}
