/*
 * Repository of CRM events with list queries for events, e-mails, events in a case and child
 * events, case procedures, a date-range lookup and priority changes. Its one default method,
 * GetList, runs GetEventList on a worker task and passes only the period start and the filter from
 * the arguments. It then keeps only events whose KindId is in EventKinds, or every event when
 * EventKinds is null.
 */
using System.Collections.Generic;
using System.Linq;
using TalteZa.Models.CRM;
using TalteZa.Entities;
using TalteZa.Data;
using Allaren.Data.Repositories;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium aktywności.
    /// </summary>    
    public interface IEventRepository : IRepository<Event>
    {
        /// <summary>
        /// The three ids are nullable and come first without defaults; the interval, search text
        /// and filter default to null.
        /// </summary>
        IList<EventListItemModel> GetEventList(
            int? userId,
            int? clientId,
            int? orderId,
            ELMEVEX.DateTimeInterval? interval = null,
            string searchFilter = null,
            EventListFilter filter = null);

        /// <summary>The events of the period, filter and kinds of the arguments (the Allaren half's lists).</summary>
        System.Threading.Tasks.Task<IList<EventListItemModel>> GetList(Allaren.Modules.CRM.Events.Data.Repositories.EventsListArgs args)
            => System.Threading.Tasks.Task.Run(() => (IList<EventListItemModel>)GetEventList(null, null, null, args.StartsAfter, null, args.Filter)
                .Where(x => args.EventKinds == null || args.EventKinds.Contains(x.KindId)).ToList());

        IList<EmailListItemModel> GetEmailList(
            EMailType type, 
            string searchFilter = null, 
            EmailListFilter filter = null);

        IList<EventChildListItemModel> GetEventInCaseList(int caseId);

        IList<EventChildListItemModel> GetChildEventsList(int parentEventId);

        IList<CaseProcedureModel> GetCaseProcedureList();

        /// <summary>
        /// By default inRealization is true and canceled and executed are false; ownerEmployeeId
        /// may be null.
        /// </summary>
        IEnumerable<Event> GetByDatesRange(ELMEVEX.DateTimeInterval range, int? ownerEmployeeId, bool inRealization = true, bool canceled = false, bool executed = false);
        /// <summary>
        /// Takes a nullable priority plus highest and lowest flags, both false by default.
        /// </summary>
        void SetPriority(int id, int? priority, bool highest = false, bool lowest = false);
    }
}
