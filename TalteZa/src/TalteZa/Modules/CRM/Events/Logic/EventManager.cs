/*
 * Builds, clones, copies and shifts CRM events. CreateNew and Copy return unsaved entities, while
 * CopyItems, CopyEvents and MoveEvents write their results to the event repository. Copy and move
 * share MoveOrCopy, which differs only in the delegate that picks the entity to shift. Copying
 * clones each event and clears its Id. Moving shifts the passed entities themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Utils;
using Allaren.API.DTO.CRM;
using TalteZa.Data;
using TalteZa.Data.Repositories;
using TalteZa.Entities;
using Allaren.Logic;

namespace TalteZa.Modules.CRM.Events.Logic
{
    public static class EventManager
    {
        /// <summary>
        /// Creator is the current profile user, and reading `.Value` throws if that id is null. The
        /// owner falls back to the same user when no `ownerEmployeeId` is given. `endDate` becomes
        /// both Finish and Deadline.
        /// </summary>
        public static Event CreateNew(int typeId, int? clientId = null, DateTime? startDate = null, DateTime? endDate = null, int? orderId = null, int? ownerEmployeeId = null)
        {
            Event ev = new Event()
            {
                Start = startDate,
                Finish = endDate,
                Deadline = endDate,
                RealizationState = 0,
                CreatorId = ProfileManager.Instance.Profile.AllarenUserID.Value,
                OwnerEmployeeId = !ownerEmployeeId.HasValue ? ProfileManager.Instance.Profile.AllarenUserID : ownerEmployeeId.Value,
                KindId = typeId,
                ClientId = clientId,
                OrderId = orderId,
            };

            // Email-kind events get an empty Mail object up front.
            if (typeId == (int)ZadarzenieRodzaj.Email)
            {
                ev.Mail = new Mail();
            }

            return ev;
        }

        /// <summary>
        /// Returns an unsaved clone with no Id. Start and Finish both become the current time, so
        /// the copy has zero length and no deadline. Nothing is written to the repository here.
        /// </summary>
        public static Event Copy(Event entity)
        {
            Event result = (Event)entity.Clone();
            DateTime now = DateTime.Now;
            result.Id = null;
            result.Start = now;
            result.Finish = now;
            result.Deadline = null;
            return result;
        }

        /// <summary>
        /// Every clone is re-anchored at the same `start` but keeps its own Duration. For example,
        /// a 2-hour event copied with start 10:00 finishes at 12:00. Empty input writes nothing.
        /// </summary>
        public static void CopyItems(IEnumerable<Event> items, DateTime start)
        {
            List<Event> results = new List<Event>();

            foreach (var entity in items)
            {
                var itm = (Event)entity.Clone();
                itm.Id = null;

                var tdiff = itm.Duration;

                itm.Start = start;
                itm.Finish = start + tdiff;

                results.Add(itm);
            }

            if (results.Count > 0)
            {
                ((Allaren.Data.Repositories.IRepository<Event>)UnitOfWork.Instance.EventRepository).Upsert(results);
            }
        }

        public static void CopyEvents(IEnumerable<Event> events, int days, int hours, IterateProgressDelegate ipd = null)
        {
            MoveOrCopy(events, days, hours, EventCopy, ipd);
        }

        /// <summary>
        /// The identity delegate means the caller's entities are shifted in place and upserted,
        /// unlike CopyEvents.
        /// </summary>
        public static void MoveEvents(IEnumerable<Event> events, int days, int hours, IterateProgressDelegate ipd = null)
        {
            MoveOrCopy(events, days, hours, x => x, ipd);
        }

        public static Event EventCopy(Event e)
        {
            var result = e.Clone() as Event;

            result.Id = null;
            result.ERealizationState = ZdarzenieStanRealizacji.ToDo;
            return result;
        }

        /// <summary>
        /// Shifts Start and Finish by `days` and then `hours`. A null date stays null. For example,
        /// Monday 10:00 with days=1 and hours=-3 becomes Tuesday 07:00. Results are upserted in one
        /// call after the loop, so a throw mid-loop saves nothing. When moving, however, entities
        /// already visited have been changed in memory.
        /// </summary>
        private static void MoveOrCopy(IEnumerable<Event> events, int days, int hours,
            Func<Event, Event> resultProvider, IterateProgressDelegate ipd = null)
        {
            Guard.ArgumentNotNull(events, nameof(events));
            Guard.ArgumentNotNull(resultProvider, nameof(resultProvider));

            List<Event> results = new List<Event>();

            var done = 0;
            // `events` is enumerated twice, once here for the count and once by the loop.
            var all = events.Count();
            foreach (var e in events)
            {
                // `done` is incremented before reporting, so the first call reports 1 of N.
                ipd?.Invoke(string.Format("Przetwarzanie {0} z {1}",++done, all), all, done);

                var result = resultProvider(e);
                if (result != null)
                {
                    // Start
                    if (result.Start != null)
                    {
                        result.Start = result.Start.Value.AddDays(days).AddHours(hours);
                    }

                    // Finish
                    if (result.Finish != null)
                    {
                        result.Finish = result.Finish.Value.AddDays(days).AddHours(hours);
                    }

                    results.Add(result);
                }
                else
                {
                    throw new InvalidOperationException("ResultProvider returned null.");
                }
            }

            if (results.Count > 0)
            {
                ((Allaren.Data.Repositories.IRepository<Event>)UnitOfWork.Instance.EventRepository).Upsert(results);
            }
        }
    }
}
