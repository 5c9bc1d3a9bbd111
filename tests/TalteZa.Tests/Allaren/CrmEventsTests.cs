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
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void Event_added_in_its_kinds_own_window_is_listed_there()
        {
            TalteZa.Data.UnitOfWork.Instance.EventRepository.Upsert(new Event { KindId = 2, Topic = "Telefon", Start = DateTime.Now, Finish = DateTime.Now.AddHours(1), CreatorId = 1, OwnerEmployeeId = 1 });
            var (caption, kinds) = JobHost.Run(async () =>
            {
                var window = new OtherEventsWindowProvider().GetIdentities().Select(x => x.Definition).OfType<OtherEventWindowDefinition>().Single();
                var page = (global::Allaren.Modules.CRM.Events.UI.ViewModels.EventsPageVM)await window.CreateContent();
                var list = (TalteZa.Modules.CRM.Events.ViewModels.EventsVM)page.GetActiveList();
                new EventsController().Add(list);
                var kindsVM = await JobHost.Shown<EventKindsVM>();
                kindsVM.FocusedRow = kindsVM.Items.Single(x => (int)x.Key == 3);
                await JobHost.Ok(kindsVM);
                var card = await JobHost.Shown<EventVM>();
                card.General.Topic = "Zadanie z okna";
                await JobHost.Ok(card);
                await JobHost.Until(() => Items(list).Any(x => x.Model.Subject == "Zadanie z okna"));
                return (window.Caption, Items(list).Select(x => x.Model.Model.KindId).Distinct().ToArray());
            });

            Assert.Equal("Zadania", caption);
            Assert.Equal(new[] { 3 }, kinds);
        }

        private static EventsItemBaseVM[] Items(TalteZa.Modules.CRM.Events.ViewModels.EventsVM list)
            => ((IEnumerable)list.Items).Cast<EventsItemBaseVM>().ToArray();

        [Fact]
        public void Work_added_through_its_card_is_listed_on_its_event()
        {
            var works = JobHost.Run(async () =>
            {
                var card = await VendoAsyncClassFactory.CreateEntityVM<WorkVM, Work>(new Work
                {
                    EmployeeID = 1, ConnectedObjectDataType = (int)TypDanychRekordu.Zdarzenie, ConnectedObjectID = 1, Start = new DateTime(2026, 3, 2, 8, 0, 0)
                });
                card.Subject = "Montaż";
                card.TotalHours = 2.5;
                await new WorkController().Ok(card);

                var list = await VendoAsyncClassFactory.Create<WorksVM>(x => x.SetInitializationParameters(TypDanychRekordu.Zdarzenie, () => new[] { 1 }));
                return ((IEnumerable)list.Items).Cast<WorkListItemVM>().Select(x => (x.Subject, x.TotalHours)).ToArray();
            });

            Assert.Contains(("Montaż", (double?)2.5), works);
        }
    }
}
