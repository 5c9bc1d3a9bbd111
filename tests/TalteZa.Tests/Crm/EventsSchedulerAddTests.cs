using System;
using System.Linq;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Crm
{
    // Adding an event from the scheduler (Terminarz, Dodaj): the kinds list is drawn on the Forms platform and a tap on a kind's
    // row (as a finger lands on it) opens the new event's card of that kind.
    [Collection(nameof(XamFormsTestHost))]
    public class EventsSchedulerAddTests : IDisposable
    {
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void AddFromTheScheduler_ATapOnAKindsRowOpensTheNewEventsCard()
        {
            var kind = JobHost.Run(async () =>
            {
                CardManager.ShowCreateEventCard(startDate: DateTime.Today.AddHours(9), endDate: DateTime.Today.AddHours(10));
                await JobHost.Shown<EventKindsVM>();
                var list = await XamFormsTestHost.WaitFor(() => Application.Current.MainPage?.Navigation.ModalStack.Concat(new[] { Application.Current.MainPage })
                    .SelectMany(x => XamFormsTestHost.Descendants(x)).OfType<ListView>().FirstOrDefault(x => x.ItemsSource?.Cast<object>().Any() == true));
                var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems.GetGroup(0);
                var row = ((ViewCell)cells[1]).View;
                var touch = list.GetType().GetInterfaces().First(i => i.Name == "IControlWithTouchGestures");
                list.NotifyRowTapped(0, 1, cells[1]);
                touch.GetMethod("OnTap").Invoke(list, new object[] { row });
                var card = await JobHost.Shown<EventVM>();
                await JobHost.Close(card);
                return card.Model.KindId;
            });

            Assert.Equal(2, kind);
        }
    }
}
