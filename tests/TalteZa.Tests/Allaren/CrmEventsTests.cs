/*
 * Exercises the Allaren CRM events views on the example profile. When a test needs extra events,
 * it writes them straight into UnitOfWork.Instance.EventRepository before its job starts. The job,
 * inside JobHost.Run, opens pages, cards and controllers and answers the windows they show with
 * JobHost.Shown and JobHost.Ok. JobHost.Until polls until a list shows a save. The asserts then
 * check what the lists, the scheduler or the models hold, with employee 21 as creator, owner and
 * worker throughout.
 */
using System;
using System.Collections;
using System.Linq;
using Allaren.Framework;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using Allaren.Modules.CRM.Events.UI.Windows;
using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Entities;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Allaren.API.DTO;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // The Allaren events module on the example profile: an event kind's own window (the tasks), where an event is added through
    // the list's Add and listed with the other events of that kind only; works on an event (the work card and the event's list of works).
    [Collection(nameof(XamFormsTestHost))]
    public class CrmEventsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes one profile for each test instance, and Dispose releases it after the test.
        /// </summary>
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void Event_added_in_its_kinds_own_window_is_listed_there()
        {
            // An event of kind 2 is stored before the window opens, so the kind-3 list has another
            // kind's event to leave out. The assert on kinds checks that it did.
            TalteZa.Data.UnitOfWork.Instance.EventRepository.Upsert(new Event { KindId = 2, Topic = "Telefon", Start = DateTime.Now, Finish = DateTime.Now.AddHours(1), CreatorId = 21, OwnerEmployeeId = 21 });
            var (caption, kinds) = JobHost.Run(async () =>
            {
                // Single throws unless the provider offers exactly one OtherEventWindowDefinition.
                // The caption of that window is asserted to be "Zadania".
                var window = new OtherEventsWindowProvider().GetIdentities().Select(x => x.Definition).OfType<OtherEventWindowDefinition>().Single();
                var page = (global::Allaren.Modules.CRM.Events.UI.ViewModels.EventsPageVM)await window.CreateContent();
                // The Allaren page holds a TalteZa EventsVM as its active list, and the cast
                // depends on that.
                var list = (TalteZa.Modules.CRM.Events.ViewModels.EventsVM)page.GetActiveList();
                // Add first asks for a kind through EventKindsVM and then opens the event card, so
                // the two windows are awaited in that order.
                new EventsController().Add(list);
                var kindsVM = await JobHost.Shown<EventKindsVM>();
                // Kind 3 is picked, the same kind the window lists, so the new event should show
                // up there.
                kindsVM.FocusedRow = kindsVM.Items.Single(x => (int)x.Key == 3);
                await JobHost.Ok(kindsVM);
                var card = await JobHost.Shown<EventVM>();
                card.General.Topic = "Zadanie z okna";
                card.General.Contractor = 1; // the card's client is required
                await JobHost.Ok(card);
                // The saved event reaches the list after Ok returns, so the test polls for its
                // subject instead of reading the list straight away.
                await JobHost.Until(() => Items(list).Any(x => x.Model.Subject == "Zadanie z okna"));
                // The kind id is read through two Model levels of the list item. Distinct leaves
                // one entry for each kind listed.
                return (window.Caption, Items(list).Select(x => x.Model.Model.KindId).Distinct().ToArray());
            });

            Assert.Equal("Zadania", caption);
            Assert.Equal(new[] { 3 }, kinds);
        }

        private static EventsItemBaseVM[] Items(TalteZa.Modules.CRM.Events.ViewModels.EventsVM list)
            => ((IEnumerable)list.Items).Cast<EventsItemBaseVM>().ToArray();

        // The scheduler of this week's working days: a short event stands in the whole time slot it starts in (30 minutes), a
        // longer one in its own hours, both in the row of their owner.
        [Fact]
        public void Scheduler_shows_events_in_their_time_slots()
        {
            // DayOfWeek counts from Sunday as 0 to Saturday as 6, so (d + 6) % 7 gives the number
            // of days since Monday. On a Wednesday (3) it steps back 2 days, and on a Sunday (0)
            // it steps back 6.
            var monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
            // This event lasts ten minutes, from 10:40 to 10:50, which is shorter than the
            // 30-minute slot it starts in.
            TalteZa.Data.UnitOfWork.Instance.EventRepository.Upsert(new Event { KindId = 2, Topic = "Krótki telefon", Start = monday.AddHours(10).AddMinutes(40), Finish = monday.AddHours(10).AddMinutes(50), CreatorId = 21, OwnerEmployeeId = 21 });
            // This event lasts two hours, from 12:00 to 14:00, which is longer than one slot.
            TalteZa.Data.UnitOfWork.Instance.EventRepository.Upsert(new Event { KindId = 1, Topic = "Długie spotkanie", Start = monday.AddHours(12), Finish = monday.AddHours(14), CreatorId = 21, OwnerEmployeeId = 21 });

            var (items, resources) = JobHost.Run(async () =>
            {
                var page = await VendoAsyncClassFactory.Create<EventsSchedulerPageVM>();
                var scheduler = page.Content;
                var source = (global::Allaren.Collections.ObjectModel.SchedulerDataSource<TalteZa.Models.CRM.EventListItemModel, EventSchedulerItemModel>)scheduler.Items;
                // The items are loaded explicitly for the interval the scheduler shows; both
                // events fall on that interval's Monday.
                await source.LoadItemsAsync(scheduler.Interval.Start, scheduler.Interval.End);
                return (source.Items.ToArray(), scheduler.Resources.Select(x => x.Id).ToArray());
            });

            var shortCall = items.Single(x => x.Subject == "Krótki telefon");
            // The short event fills its whole slot, from 10:30 to 11:00, and sits in the row of
            // its owner, resource 21.
            Assert.Equal((monday.AddHours(10).AddMinutes(30), monday.AddHours(11), 21), (shortCall.Start, shortCall.End, shortCall.ResourceId));
            // RealStart keeps the event's own start of 10:40 while Start is moved to the slot's
            // edge.
            Assert.Equal(monday.AddHours(10).AddMinutes(40), shortCall.RealStart);
            var meeting = items.Single(x => x.Subject == "Długie spotkanie");
            // The two-hour event keeps its own start and end.
            Assert.Equal((monday.AddHours(12), monday.AddHours(14)), (meeting.Start, meeting.End));
            Assert.Contains(21, resources);
        }

        // The flag commands of the event card's general page: a flag changes, but not one the event's kind makes read-only.
        [Fact]
        public void Event_flags_change_from_the_cards_commands_unless_the_kind_fixes_them()
        {
            var (importantBefore, importantAfter, fixedBefore, fixedAfter) = JobHost.Run(async () =>
            {
                // EventVM is built directly on event 1, with no factory. The job has nothing else
                // to await, so it ends with Task.FromResult.
                var card = new EventVM(TalteZa.Data.UnitOfWork.Instance.EventRepository.Get(1));
                var icons = new EventIconsController { VM = card.General };
                var kind = (TalteZa.Entities.EventKind)card.Model.Kind;
                // IsImportant is nullable, and comparing it with true turns null into false before
                // and after the command.
                var (important, fixedTime) = (card.Model.IsImportant == true, card.Model.IsFixedDateTime);
                icons.Important();
                // The flag is set only around the FixedDateTime call and cleared in finally, so
                // the kind is back to its earlier state even if the command throws.
                kind.FlagIsDynamicReadOnly = true;
                try { icons.FixedDateTime(); }
                finally { kind.FlagIsDynamicReadOnly = false; }
                return await System.Threading.Tasks.Task.FromResult((important, card.Model.IsImportant == true, fixedTime, card.Model.IsFixedDateTime));
            });

            // The Important command flips the flag, so the value after the command differs from
            // the value before it.
            Assert.NotEqual(importantBefore, importantAfter);
            // With the kind marked read-only, FixedDateTime leaves the value as it was.
            Assert.Equal(fixedBefore, fixedAfter);
        }

        [Fact]
        public void Work_added_through_its_card_is_listed_on_its_event()
        {
            var works = JobHost.Run(async () =>
            {
                // The connected type Zdarzenie with id 1 ties the work to event 1, the same event
                // the list asks for below.
                var card = await VendoAsyncClassFactory.CreateEntityVM<WorkVM, Work>(new Work
                {
                    EmployeeID = 21, ConnectedObjectDataType = (int)TypDanychRekordu.Zdarzenie, ConnectedObjectID = 1, Start = new DateTime(2026, 3, 2, 8, 0, 0)
                });
                card.Subject = "Montaż";
                // 2.5 hours is given as a fraction, and the list is expected to show the same 2.5.
                card.TotalHours = 2.5;
                await new WorkController().Ok(card);

                // WorksVM is set up with the record type and a function that returns the ids {1},
                // so it lists the works of event 1.
                var list = await VendoAsyncClassFactory.Create<WorksVM>(x => x.SetInitializationParameters(TypDanychRekordu.Zdarzenie, () => new[] { 1 }));
                return ((IEnumerable)list.Items).Cast<WorkListItemVM>().Select(x => (x.Subject, x.TotalHours)).ToArray();
            });

            // TotalHours on the list item is a nullable double, hence the cast in the expected
            // tuple.
            Assert.Contains(("Montaż", (double?)2.5), works);
        }
    }
}
