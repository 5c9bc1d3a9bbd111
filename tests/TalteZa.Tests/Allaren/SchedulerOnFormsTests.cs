using System;
using System.Linq;
using Allaren.Framework;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using TalteZa.Entities;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // The events scheduler (Terminarz) on the Forms platform: the week's events, the example's among them (dated in the week
    // its database is made), are its rows (time slot, client, subject; an event ending on another day names that day too),
    // and a tap on one opens the event's card.
    [Collection(nameof(XamFormsTestHost))]
    public class SchedulerOnFormsTests : IDisposable
    {
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void EventsScheduler_ShowsTheWeeksEventsAsRows_AndATapOpensTheEvent()
        {
            var monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));

            var (rows, opened) = JobHost.Run(async () =>
            {
                var page = await VendoAsyncClassFactory.Create<EventsSchedulerPageVM>();
                _ = global::Allaren.UI.AllarenUIManager.ShowDialogAsync(page);
                var list = await XamFormsTestHost.WaitFor(() => Application.Current.MainPage?.Navigation.ModalStack.Concat(new[] { Application.Current.MainPage })
                    .SelectMany(x => XamFormsTestHost.Descendants(x)).OfType<ListView>().FirstOrDefault(x => x.ItemsSource?.Cast<object>().Any() == true));
                var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                var texts = Enumerable.Range(0, cells.Count).Select(i => ((TextCell)cells[i]).Text).ToArray();
                var index = Array.FindIndex(texts, x => x.EndsWith("Prezentacja nowej oferty"));
                list.NotifyRowTapped(index, cells[index]);
                var card = await JobHost.Shown<IEntityViewModel<Event>>();
                await JobHost.Close(card);
                await JobHost.Close(page);
                return (texts, card.Model.Id);
            });

            Assert.Contains($"{monday.AddHours(9):ddd dd.MM HH:mm}-10:00 ALFA - Prezentacja nowej oferty", rows);
            Assert.Contains($"{monday.AddDays(3).AddHours(8):ddd dd.MM HH:mm}-{monday.AddDays(4).AddHours(16):ddd dd.MM HH:mm} BETA - Inwentaryzacja ekspozycji", rows);
            Assert.Equal(1, opened);
        }
    }
}
