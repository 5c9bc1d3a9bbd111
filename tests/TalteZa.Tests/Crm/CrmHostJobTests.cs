using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Models;
using Allaren.Framework;
using Allaren.Modules.CRM.Clients.UI.ViewModels;
using TalteZa.Data;
using TalteZa.Entities;
using FindClientByIdentificationNumbersVM = TalteZa.Modules.CRM.Clients.ViewModels.FindClientByIdentificationNumbersVM;
using TalteZa.Modules.CRM.Emails.ViewModels;
using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Reports;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.UI;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Crm
{
    // The CRM jobs as the host runs them on an online profile: the event card opened from the home list, and
    // the reports window with the server's definitions.
    [Collection(nameof(XamFormsTestHost))]
    public class CrmOnlineHostJobTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public CrmOnlineHostJobTests(ApiServerFixture api) : base(api)
        {
        }

        private static T OnUi<T>(Func<Task<T>> job) => XamFormsTestHost.Current.Run(async () =>
        {
            _ = new Xamarin.Forms.Application { MainPage = new Xamarin.Forms.ContentPage() };
            return await job();
        });

        // The card reads the event with its user fields and the kind's field settings, and offers the client's people.
        [Fact]
        public void EventCard_OpensOnline_WithTheEventAndTheClientsPeople()
        {
            var (topic, people) = OnUi(async () =>
            {
                CardManager.ShowCard<Event>(1);
                var card = await JobHost.Shown<EventVM>();
                var result = (card.General.Topic, card.General.ClientPeople.Select(x => x.Surname).OrderBy(x => x).ToArray());
                await JobHost.Close(card);
                return result;
            });

            Assert.Equal("Spotkanie handlowe", topic);
            Assert.Equal(new[] { "Wiśniewska", "Zieliński" }, people);
        }

        // The e-mails page (online): the inbox and the outbox list the mail events of their type; a sent mail's card opens
        // (its query asks for no mail type) with its own mail and offers Reply and Forward (the e-mail kind is kind 13).
        [Fact]
        public void Emails_InboxAndOutboxListTheirMails_AndAMailsCardOffersReply()
        {
            var (inbox, outbox, reply, mail) = OnUi(async () =>
            {
                string[] Subjects(EMailType type)
                {
                    var list = new EmailsVM(type);
                    list.Filter.ChangeFilter(new TalteZa.Models.CRM.EmailListFilter { Start = DateTime.Today.AddDays(-7), End = DateTime.Today.AddDays(7) }); // a period that holds this week's mails, also where the week began last month
                    return ((IEnumerable)list.Items).Cast<EmailListItemVM>().Select(x => x.Model.Subject).ToArray();
                }
                var mails = (Subjects(EMailType.Inbox), Subjects(EMailType.Outbox));
                CardManager.ShowCard<Event>(102);
                var card = await JobHost.Shown<EventVM>();
                var status = new EventController().CanReply(card);
                await JobHost.Close(card);
                return (mails.Item1, mails.Item2, status.Available, card.Model.Mail?.Topic);
            });

            Assert.Equal(new[] { "Zapytanie o ofertę" }, inbox);
            Assert.Equal(new[] { "Oferta na styczeń" }, outbox);
            Assert.True(reply);
            Assert.Equal("Oferta na styczeń", mail); // the card's own mail, which Reply and Forward quote
        }

        // An event's order (online): its field shows the order's number through the orders list's lookup, and its link opens the order.
        [Fact]
        public void EventCard_ShowsItsOrdersNumber_AndItsLinkOpensTheOrder()
        {
            var (shown, opened) = OnUi(async () =>
            {
                CardManager.ShowCard<Event>(1);
                var card = await JobHost.Shown<EventVM>();
                var lookup = typeof(EventGeneralVM).GetProperty(nameof(EventGeneralVM.Order)).GetCustomAttributes(true).OfType<global::Allaren.UI.Attributes.VendoUIListLookupAttribute>().Single().GetItemLookup();
                var display = lookup.Lookup(new object[] { card.General.Order }).Cast<global::Allaren.UI.RecordWithDisplayName>().Single().DisplayName;
                new EventController().OrderLinkCommand(card);
                var order = await JobHost.Shown<TalteZa.Modules.Orders.ViewModels.OrderVM>();
                var number = order.Model.OrderNumber;
                await JobHost.Close(order);
                await JobHost.Close(card);
                return (display, number);
            });

            Assert.Equal("PR/1/2026", shown);
            Assert.Equal("PR/1/2026", opened);
        }

        // the home page's Mine tab: the topics it lists
        private static async Task<string[]> Mine()
        {
            var list = (EventsVM)new EventsPageVM().GetActiveList();
            await JobHost.Until(() => list.Count > 0);
            return ((IEnumerable)list.Items).Cast<EventsItemVM>().Select(x => x.Model.Subject).ToArray();
        }

        // The Mine tab asks for the user's events: those he owns or works on (an employee of the event), not another's.
        [Fact]
        public void MineTab_ListsTheEventsTheUserOwnsOrWorksOn()
        {
            var events = global::Allaren.Logic.ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia;
            int Annas(string topic) => events.Dodaj(new Vendo.API.DTO.CRM.ZdarzenieNoweDTO
                { Temat = topic, RodzajID = 1, DataCzasRozpoczecia = DateTime.Now, Wlasciciel = new Vendo.API.DTO.Pracownicy.PracownikLubGrupa { PracownikID = 2 } }).ID;
            Annas("Wizyta Anny");
            events.DodajPodzdarzenie(new Vendo.API.DTO.CRM.PodzdarzenieNoweDTO { ZdarzenieID = Annas("Wizyta Anny z Janem"), PracownikID = 1 });

            var listed = OnUi(Mine);

            Assert.DoesNotContain("Wizyta Anny", listed);
            Assert.Contains("Wizyta Anny z Janem", listed);
            Assert.Contains("Spotkanie handlowe", listed);
        }

        // The Mine tab's Move Forward asks for the next week, which holds no event of this week (Spotkanie handlowe); Move Previous brings it back.
        [Fact]
        public void MineTab_MoveForward_ListsNotThisWeeksEvents()
        {
            var (next, back) = OnUi(async () =>
            {
                var page = new EventsPageVM();
                var list = (EventsVM)page.GetActiveList();
                await list.PrepareAsync();
                new EventsPageController().MoveForward(page);
                await list.PrepareAsync();
                var forward = ((IEnumerable)list.Items).Cast<EventsItemVM>().Select(x => x.Model.Subject).ToArray();
                new EventsPageController().MovePrevious(page);
                await list.PrepareAsync();
                return (forward, ((IEnumerable)list.Items).Cast<EventsItemVM>().Select(x => x.Model.Subject).ToArray());
            });

            Assert.DoesNotContain("Spotkanie handlowe", next);
            Assert.Contains("Spotkanie handlowe", back);
        }

        // The Mine tab's ShowSummary (its summary query, TylkoPodsumowanie) counts the events it lists, all in realization.
        [Fact]
        public void MineTabSummary_CountsTheListedEventsByTheirState()
        {
            var (listed, summary) = OnUi(async () =>
            {
                var page = new EventsPageVM();
                var list = (EventsVM)page.GetActiveList();
                await JobHost.Until(() => list.Count > 0);
                new EventsPageController().ShowSummary(page);
                var shown = await JobHost.Shown<EventSummaryVM>();
                await JobHost.Close(shown);
                return (list.Count, shown);
            });

            Assert.Equal((listed, listed, 0), (summary.RecordCount, summary.InRealization, summary.Executed));
        }

        // Executing an event on its card takes it off the home page's Mine tab, which asks for the events not yet done.
        [Fact]
        public void ExecutedEvent_LeavesTheMineTab()
        {
            var (before, after) = OnUi(async () =>
            {
                var listed = await Mine();
                CardManager.ShowCard<Event>(2);
                var card = await JobHost.Shown<EventVM>();
                _ = UIManager.ExecuteAsync(card, UICommand.Link(nameof(EventController.Execute)));
                await JobHost.Until(() => card.Model.ERealizationState == Vendo.API.DTO.CRM.ZdarzenieStanRealizacji.Wykonane);
                await JobHost.Close(card);
                return (listed, await Mine());
            });

            Assert.Contains("Telefon w sprawie dostawy", before);
            Assert.DoesNotContain("Telefon w sprawie dostawy", after);
        }

        // A call's number is recognized online (the call listeners' GetConnectedObjects) as its owner's among the numbers stored on
        // the server, asked without the country's 48, and named as the owner's record is now.
        [Fact]
        public void CallerRecognition_FindsTheRenamedOwnerOfANumberAddedOnline()
        {
            var client = new Client { Code = "FOKA", Name = "Foka s.c." };
            UnitOfWork.Instance.ClientRepository.Upsert(client);
            UnitOfWork.Instance.PhoneNumberRepository.Upsert(new PhoneNumber { Number = "+48 502 333 444", ConnectedObjectDataType = 1, ConnectedObjectID = client.Id.Value }); // a client's
            client.Name = "Foka i Syn s.c.";
            UnitOfWork.Instance.ClientRepository.Upsert(client);

            var found = UnitOfWork.Instance.PhoneNumberRepository.GetConnectedObjects("502333444", null);

            Assert.Equal(new[] { "Foka i Syn s.c." }, found.Select(x => x.DisplayName));
        }

        // Adding a case by procedure (online): the home list's AddWithProcedure lists the server's case procedures.
        [Fact]
        public void AddWithProcedure_ListsTheServersCaseProcedures()
        {
            var names = OnUi(async () =>
            {
                new EventsController().AddWithProcedure(null);
                var procedures = await JobHost.Shown<CaseProceduresVM>();
                var shown = ((IEnumerable)procedures.Items).Cast<CaseProcedureItemVM>().Select(x => x.Name).ToArray();
                await JobHost.Close(procedures);
                return shown;
            });

            Assert.Equal(new[] { "Reklamacja", "Zgłoszenie serwisowe" }, names);
        }

        // Find by NIP (the clients page's AddByClientIdentificationNumbers): the registry's record opens as a new client's card.
        [Fact]
        public void FindByNip_OpensANewClientsCardWithTheRegistrysData()
        {
            var (name, code, nip) = OnUi(async () =>
            {
                var find = new FindClientByIdentificationNumbersVM { Nip = "8880000004" };
                global::Allaren.UI.AllarenUIManager.ShowDialog(find);
                await JobHost.Shown<FindClientByIdentificationNumbersVM>();
                find.Confirm();
                var card = await JobHost.Shown<TalteZa.Modules.CRM.Clients.ViewModels.ClientVM>();
                var result = (((TalteZa.Modules.CRM.Clients.ViewModels.ClientGeneralVM.ClientAsCompanyIdentityViewModel)card.General.Identity).Name, card.Model.Code, card.Model.Nip);
                await JobHost.Close(card);
                return result;
            });

            Assert.Equal(("Delta Usługi", "DELTA USŁUGI", "8880000004"), (name, code, nip));
        }

        // A new client is checked by its NIP against the server's clients (ClientOnlineRepository, as the card saves it): a
        // client saved without a NIP holds none, so the next client with a NIP is added; a NIP the server holds is refused.
        [Fact]
        public void NewClient_IsCheckedByItsNip_AgainstTheServersClients()
        {
            var clients = UnitOfWork.Instance.ClientRepository;
            clients.Upsert(new Client { Code = "BEZNIP", Name = "Bez NIP" });
            var client = new Client { Code = "ZNIP", Name = "Z NIP", Nip = "9990000123" };
            clients.Upsert(client);

            Assert.True(client.IsInAllaren());
            var refused = Assert.Throws<Exception>(() => clients.Upsert(new Client { Code = "ZNIP2", Name = "Z NIP 2", Nip = "9990000123" }));
            Assert.Equal("Istnieje już klient o takim samym numerze NIP", refused.Message);
        }

        // Find by NIP of a number the registry doesn't know: the repository's error, thrown in the work of the loading
        // indicator, is shown (the failed background plan hands on its exception).
        [Fact]
        public void FindByNip_OfAnUnknownNumber_ShowsTheError()
        {
            var message = OnUi(async () =>
            {
                var find = new FindClientByIdentificationNumbersVM { Nip = "1112223334" };
                global::Allaren.UI.AllarenUIManager.ShowDialog(find);
                await JobHost.Shown<FindClientByIdentificationNumbersVM>();
                find.Confirm();
                var error = await JobHost.Error();
                await JobHost.Close(find);
                return error;
            });

            Assert.Equal("Nie znaleziono rekordu", message);
        }

        // A client card's ShowReceivers lists the client's receivers (the clients it pays for: Alfa's Gamma); a client without any lists none.
        [Fact]
        public void ShowReceivers_ListsTheClientsReceivers()
        {
            string[] Receivers(int client) => ((IEnumerable)new TalteZa.Modules.CRM.Clients.ViewModels.ClientReceiversVM(client).Items).Cast<TalteZa.Modules.CRM.Clients.ViewModels.ClientsItemVM>().Select(x => x.Model.Code).ToArray();

            var (alfa, beta) = OnUi(() => Task.FromResult((Receivers(1), Receivers(2))));

            Assert.Equal(new[] { "GAMMA" }, alfa);
            Assert.Empty(beta);
        }

        // The reports window lists the server's mobile reports; Enter opens one with its definition and result rows (the first
        // reports on the server's clients, which this class's tests add to).
        [Fact]
        public void Reports_ListTheServersDefinitions_AndOneOpensWithItsRows()
        {
            var (names, title, rows) = OnUi(async () =>
            {
                var reports = new ReportsVM();
                var items = ((IEnumerable)reports.Items).Cast<object>().ToList();
                var listed = items.Select(x => x.GetType().GetProperty("ViewName").GetValue(x)).ToArray();
                reports.FocusedItem = items[0];
                reports.Enter(reports);
                var report = await JobHost.Shown<ReportVM>();
                var result = (listed, report.ToString(), report.DataSource.Count);
                await JobHost.Close(report);
                return result;
            });

            Assert.Equal(new object[] { "Klienci i zadłużenie", "Zdarzenia wg statusu" }, names);
            Assert.Equal("Klienci i zadłużenie", title);
            Assert.Equal(global::Allaren.Logic.ProfileManager.Instance.Api.VendoUserContext.CRMKlienci.Lista(new Vendo.API.DTO.CRM.KlientZapytanieDTO()).Rekordy.Length, rows);
        }
    }

    // The CRM jobs on the example profile as the host runs them.
    [Collection(nameof(XamFormsTestHost))]
    public class CrmExampleHostJobTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        // The older controllers' plain public methods (void X(EventVM vm)) are the card's menu commands; [UIBrowsable(false)] ones stay out.
        [Fact]
        public void EventCard_OffersTheControllersPlainMethodsAsMenuCommands()
        {
            var model = new OlderApiTests.TestPlatform().ResolveModel(new EventVM(UnitOfWork.Instance.EventRepository.Get(3)));
            var commands = model.MenuElements.OfType<UIElementCommand>().ToDictionary(x => x.Name);

            foreach (var name in new[] { "StartWork", "StopWork", "ChangePriority", "ShowEventGpsHistory", "Print", "AddSignatureFile", "OpenOrCreateEventQuestionnaire" })
                Assert.NotEqual(UICommandSection.None, commands[name].Section);
            Assert.Equal(UICommandSection.None, commands["AddMedia"].Section);
        }

        // Adding an event from the home page: the kinds list shows the kinds' names and a tap on one (its Enter) opens the new card.
        [Fact]
        public void EventKinds_ATapOnAKindOpensTheNewEventsCard()
        {
            var (names, kind) = JobHost.Run(async () =>
            {
                new EventsPageController().Add(new EventsPageVM());
                var kinds = await JobHost.Shown<EventKindsVM>();
                var shown = kinds.Items.Select(x => x.Display).ToArray();
                kinds.FocusedRow = kinds.Items.Single(x => (int)x.Key == 2);
                await UIManager.ExecuteAsync(kinds, await kinds.Select());
                var card = await JobHost.Shown<EventVM>();
                await JobHost.Close(card);
                return (shown, card.Model.KindId);
            });

            Assert.Contains("Rozmowa telefoniczna", names);
            Assert.Equal(2, kind);
        }

        // The clients list searches as the user types into its search field.
        [Fact]
        public void ClientsList_FiltersByTheSearchText()
        {
            var codes = JobHost.Run(async () =>
            {
                var list = await VendoAsyncClassFactory.Create<ClientsVM>();
                list.SearchFilter = "Beta";
                return ((IEnumerable)list.Items).Cast<ClientListItemVM>().Select(x => x.Code).ToArray();
            });

            Assert.Equal(new[] { "BETA" }, codes);
        }
    }
}
