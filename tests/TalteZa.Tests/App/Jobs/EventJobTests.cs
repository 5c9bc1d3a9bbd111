using System;
using System.Collections;
using System.Linq;
using FenraNix.UI;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // Events on the example profile: the events page's Add asks for the event kind, opens the new event's card with the
    // hour that follows, the user enters the topic and presses Ok; the event is saved offline (the next hour's start).
    [Collection(nameof(XamFormsTestHost))]
    public class EventJobTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void Event_AddedThroughThePage_IsSavedWithItsKindAndHour()
        {
            DateTime? NextHour(DateTime t) => t.Date.AddHours(t.Hour + 1);
            var started = DateTime.Now;
            var card = JobHost.Run(async () =>
            {
                var page = new EventsPageVM();
                new EventsPageController().Add(page);
                var kinds = await JobHost.Shown<EventKindsVM>();
                kinds.FocusedRow = kinds.Items.Single(x => (int)x.Key == 2);
                await JobHost.Ok(kinds);
                var card = await JobHost.Shown<EventVM>();
                card.General.Topic = "Telefon do klienta";
                card.General.Contractor = 1; // the card's client is required
                await JobHost.Ok(card);
                return card;
            });

            var saved = UnitOfWork.Instance.EventRepository.Get(card.Model.Id);
            Assert.True(card.Model.Id < 0);
            Assert.Equal("Telefon do klienta", saved.Topic);
            Assert.Equal(2, saved.KindId);
            Assert.Contains(saved.Start, new[] { NextHour(started), NextHour(DateTime.Now) });
        }

        // Add on the calendar moved to the next week: the new event's card opens on that week (its first day) at 8:00, not today.
        [Fact]
        public void Event_AddedOnTheNextWeek_StartsOnItsFirstDayAtEight()
        {
            var start = JobHost.Run(async () =>
            {
                var page = new EventsPageVM();
                new EventsPageController().MoveForward(page);
                new EventsPageController().Add(page);
                var kinds = await JobHost.Shown<EventKindsVM>();
                kinds.FocusedRow = kinds.Items.Single(x => (int)x.Key == 2);
                await JobHost.Ok(kinds);
                var card = await JobHost.Shown<EventVM>();
                await JobHost.Close(card);
                return card.General.Start;
            });

            Assert.True(start.Date > DateTime.Today);
            Assert.Equal(TimeSpan.FromHours(8), start.TimeOfDay);
        }

        // The card's checks stand in its part (EventVM.General: the client is [Required], Validate wants the finish after the
        // start): Ok is refused with the part's messages shown on the page, the card stays open and nothing is saved.
        [Fact]
        public void EventCard_WithoutItsClient_AndFinishingBeforeItStarts_IsNotSaved()
        {
            var (message, open) = JobHost.Run(async () =>
            {
                CardManager.ShowCard<Event>(1);
                var card = await JobHost.Shown<EventVM>();
                var alerts = XamFormsTestHost.AnswerAlerts(Xamarin.Forms.Application.Current.MainPage, true);
                card.General.Contractor = null;
                card.General.Finish = card.General.Start.AddHours(-1);
                await UIManager.ExecuteAsync(card, UICommand.RequestOk());
                var alert = await XamFormsTestHost.WaitFor(() => alerts.FirstOrDefault());
                var open = await JobHost.Shown<EventVM>() == card;
                await JobHost.Close(card);
                return (alert.Message, open);
            });

            Assert.True(open);
            Assert.Contains("The Contractor field is required.", message);
            Assert.Contains("Data zakończenia musi być późniejsza niż data rozpoczęcia", message);
            Assert.Equal(1, UnitOfWork.Instance.EventRepository.Get(1).ClientId);
        }

        // The calendar tab ("Mine") opens on its default interval, the current week, and lists this week's events.
        [Fact]
        public void Calendar_OpensOnTheCurrentWeek_AndListsItsEvents()
        {
            UnitOfWork.Instance.EventRepository.Upsert(new TalteZa.Entities.Event { KindId = 2, Topic = "Dzisiaj", Start = DateTime.Now, Finish = DateTime.Now.AddHours(1), CreatorId = 21, OwnerEmployeeId = 21 });
            var topics = JobHost.Run(async () =>
            {
                var list = (EventsVM)new EventsPageVM().GetActiveList();
                await JobHost.Until(() => list.Count > 0);
                return ((IEnumerable)list.Items).Cast<EventsItemVM>().Select(x => x.Model.Subject).ToArray();
            });

            Assert.Contains("Dzisiaj", topics);
        }

        // The priorities tab numbers its rows from 1 offline, also when its list is loaded (as the list view prepares it)
        // before a row is read.
        [Fact]
        public void Priorities_NumberTheirRowsFromOne()
        {
            var numbers = JobHost.Run(async () =>
            {
                var list = (EventsVM)new EventsPageVM().PrioritiesEvents;
                await list.PrepareAsync();
                return ((IEnumerable)list.Items).Cast<EventsPriorityItemVM>().Select(x => x.Priority).ToArray();
            });

            Assert.Equal(Enumerable.Range(1, 3).Select(x => x.ToString()), numbers);
        }
    }
}
