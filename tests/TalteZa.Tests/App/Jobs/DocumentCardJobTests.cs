using System;
using System.Collections;
using System.Linq;
using Allaren.API.DTO;
using Allaren.API.DTO.Platnosci;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.Tests.XamForms;
using TalteZa.UI.Lists;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // Cards on the example profile: the statuses a document offers, the template its print finds, a new cash entry's storno,
    // and a record picked in a select list.
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentCardJobTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        // The document and order status dictionaries (-1108, -1132) are found by their record data types, and a document's
        // print finds the template stored under the data type the document reports.
        [Fact]
        public void DocumentAndOrderStatuses_AndTheDocumentsPrintTemplate_AreFoundByTheirDataTypes()
        {
            var invoiceStatuses = DbDictionaries.GetStatuses(TypDanychRekordu.Dokument, 1).Select(x => x.Name).ToList();
            var orderStatuses = DbDictionaries.GetStatuses(TypDanychRekordu.ZleceniaWBazieAllaren).Count;
            var template = UnitOfWork.Instance.MobilePrintTemplatesRepository.Find(new Document { KindId = 1 }.GetDataType(), 1, null);

            Assert.Equal(new[] { "Nowy", "W realizacji", "Zrealizowany" }, invoiceStatuses);
            Assert.Equal(3, orderStatuses);
            Assert.Equal("Faktura - wydruk mobilny", template?.Name);
        }

        // A new withdrawal can be cancelled (storno) once, by its card's Storno; the storno leaves it cancelled.
        [Fact]
        public void NewWithdrawal_OffersStorno_UntilItIsCancelled()
        {
            var (before, after) = JobHost.Run(async () =>
            {
                var page = new CashRegisterPageVM();
                new CashRegistersPageController().AddKW(page);
                var card = await JobHost.Shown<CashRegisterVM>();
                card.Header.Amount = 12m;
                await JobHost.Ok(card);
                var controller = new CashRegisterController();
                var canBefore = controller.CanStorno(card).Available;
                XamFormsTestHost.AnswerAlerts(Xamarin.Forms.Application.Current.MainPage, true);
                controller.Storno(card); // Yes to its question; offline it has no settlements list to refresh
                await JobHost.Until(() => card.Model.EState == StanPlatnosci.Storno);
                return (canBefore, controller.CanStorno(card).Available);
            });

            Assert.True(before);
            Assert.False(after);
        }

        // A saved entry's card offers its controller's commands that no attribute marks (Print, Storno) in its page menu.
        [Fact]
        public void SavedEntrysCard_OffersItsControllersCommands()
        {
            var captions = JobHost.Run(async () =>
            {
                TalteZa.Modules.Documents.Logic.CardManager.ShowCard<CashRegister>(2);
                await JobHost.Shown<CashRegisterVM>();
                await JobHost.Until(() => Buttons().Any());
                return Buttons();
            });

            Assert.Contains("Print", captions);
            Assert.Contains("Storno", captions);
        }

        private static string[] Buttons() => Xamarin.Forms.Application.Current.MainPage is { } page
            ? XamFormsTestHost.Descendants(page).Concat(new[] { page }).OfType<Xamarin.Forms.VisualElement>()
                .Select(x => Xamarin.Forms.AutomationProperties.GetName(x)).Where(x => x != null).ToArray()
            : Array.Empty<string>();

        // A select list (the clients to choose from) closes on a tap with the tapped row.
        [Fact]
        public void SelectList_TapOnARow_ClosesItWithTheRow()
        {
            var picked = JobHost.Run(async () =>
            {
                int? id = null;
                VendoListManager.ShowSelectListDialog(VendoListType.Clients, x => id = x);
                var clients = await JobHost.Shown<ClientsVM>();
                await JobHost.Until(() => ((IEnumerable)clients.Items).Cast<object>().Any());
                clients.FocusedItem = ((IEnumerable)clients.Items).Cast<global::Allaren.UI.ViewModels.ListItemVM>().Single(x => x.Id == 2);
                clients.Enter();
                await JobHost.Until(() => id != null);
                return id;
            });

            Assert.Equal(2, picked);
        }

        // A client lookup (the cash card's contractor) shows the client (its code) for its key, on the UI thread as the card asks it.
        [Fact]
        public void ClientLookup_ShowsTheClient_ForItsKey()
        {
            var attribute = (global::Allaren.UI.Attributes.VendoUIListLookupAttribute)Attribute.GetCustomAttribute(
                typeof(CashRegisterHeaderVM).GetProperty(nameof(CashRegisterHeaderVM.Contractor)), typeof(global::Allaren.UI.Attributes.VendoUIListLookupAttribute));

            var shown = JobHost.Run(() => System.Threading.Tasks.Task.FromResult(attribute.GetItemLookup().Lookup(new object[] { 1 }).Single()));

            Assert.Equal("ALFA", ((global::Allaren.UI.RecordWithDisplayName)shown).DisplayName);
        }
    }
}
