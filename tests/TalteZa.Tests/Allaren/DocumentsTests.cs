/*
 * Each test drives the documents screens the way a user does, on a fresh example profile that
 * xUnit disposes after the test. Most steps run inside JobHost.Run or
 * XamFormsTestHost.Current.Run. View models come from VendoAsyncClassFactory or a constructor, and
 * a row is focused and Enter is called. The window that opens is awaited with JobHost.Shown and
 * then closed with JobHost.Close. Only plain values such as numbers and names leave the run, and
 * the asserts check them outside it. The last test calls
 * DocumentHelper.ToVisibleOnCardDocumentPositions directly on hand-built rows, with no host
 * involved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Allaren.Framework;
using Allaren.Modules.Documents.UI.ViewModels;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models.Documents;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Allaren.API.DTO.Dokumenty;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // Documents (Allaren half) on the example profile: the documents page with a tab per kind, a documents list of one kind whose Enter opens the document card, the document card built the way the entity UI
    // manager builds it, and its positions page over the document's positions; then the rule the page rests on (which rows a card shows, how it numbers them).
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new class instance for each fact, so every test starts from the profile's
        /// own example data.
        /// </summary>
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void DocumentCard_OfTheExampleInvoice_ListsItsPositions_AndEnterOpensThePositionsOwnCard()
        {
            // The tuple holds only values read inside the run, so the asserts below never touch
            // the view models from outside the host.
            var (number, positions, opened) = JobHost.Run(async () =>
            {
                // Record 1 is the example invoice, so the card's full number must be
                // FV/1/MOB/2024.
                var document = UnitOfWork.Instance.DocumentRepository.Get(1);
                var card = await VendoAsyncClassFactory.CreateEntityVM<DocumentVM, TalteZa.Entities.Document>(document);
                // Items is cast from the non-generic IEnumerable, so every row must be a
                // DocumentPositionListItemVM or Cast throws. ToList fixes this snapshot before the
                // page reloads.
                var items = ((IEnumerable)card.Positions.Items).Cast<DocumentPositionListItemVM>().ToList();

                // The current model reference is kept so the wait below can tell a re-read, which
                // is a different object, from the model loaded first.
                var read = card.Model;
                card.Positions.FocusedItem = items.First();
                card.Positions.Enter();
                // The position card is awaited under its base type, and the assert afterwards
                // narrows it to DocumentPositionVM.
                var position = await JobHost.Shown<TalteZa.UI.ViewModels.LogicEntityVM<TalteZa.Entities.DocumentPosition>>();
                await JobHost.Close(position);
                await JobHost.Until(() => card.Model != read); // the positions page reads the document again after its position's card closed

                // Each row becomes "Name: NetValueCurrencyMobile", for example "Sok jabłkowy 1 l:
                // 240.00 PLN", so name and value are compared together in list order.
                return (card.Model.FullNumber, items.Select(x => x.Name + ": " + x.NetValueCurrencyMobile).ToList(), position);
            });

            Assert.Equal("FV/1/MOB/2024", number);
            Assert.Equal(new[] { "Sok jabłkowy 1 l: 240.00 PLN", "Woda mineralna 0,5 l: 60.00 PLN" }, positions);
            // the record's own card (the Allaren one), not the Allaren card of a draft's position
            Assert.IsType<DocumentPositionVM>(opened);
            Assert.Equal("Sok jabłkowy 1 l", opened.Model.Name);
        }

        [Fact]
        public void DocumentsPage_HasATabPerDocumentKind()
        {
            // The page is initialized for the Sale group, and each tab is compared by its ToString
            // text.
            var tabs = XamFormsTestHost.Current.Run(async () =>
            {
                var page = await VendoAsyncClassFactory.Create<DocumentsPageVM>(x => x.SetInitializationParameters(EDocumentKindGroup.Sale));
                return page.Tabs.Select(x => x.ToString()).ToArray();
            });

            // the example profile reads every kind of its dictionary; the drafts tab comes last
            Assert.Equal(new[] { "Invoice", "Offer", "Receipt", "ExternalIssue", "Order", "Draft" }, tabs);
        }

        [Fact]
        public void DocumentsList_OfAKind_ListsItsDocuments_AndEnterOpensTheDocumentsCard()
        {
            // This local helper passes the test object and a one-kind array as the list's
            // parameters. It then calls OnViewCreating, so Items is loaded before the list is
            // returned.
            DocumentsVM List(EDocumentKind kind) => XamFormsTestHost.Current.Run(async () =>
            {
                var list = await VendoAsyncClassFactory.Create<DocumentsVM>(x => x.SetInitializationParameters<object>(this, new[] { kind }));
                await list.OnViewCreating();
                return list;
            });
            // Full numbers are read in the order the list holds its rows.
            string[] Numbers(DocumentsVM list) => ((IEnumerable)list.Items).Cast<DocumentListItemVM>().Select(x => x.FullNumber).ToArray();

            var invoices = List(EDocumentKind.Invoice);
            var opened = JobHost.Run(async () =>
            {
                // The last row is focused rather than the first, so the opened card must be
                // FV/2/MOB/2024 and not simply the default row.
                invoices.FocusedItem = ((IEnumerable)invoices.Items).Cast<DocumentListItemVM>().Last();
                invoices.Enter();
                var card = await JobHost.Shown<DocumentVM>();
                await JobHost.Until(() => card.General.View?.Warehouses != null); // its General page built (it reads the profile's database)
                await JobHost.Close(card);
                return card.Model.FullNumber;
            });

            // The invoice list was loaded before the run, so its rows are the two example invoices
            // in number order.
            Assert.Equal(new[] { "FV/1/MOB/2024", "FV/2/MOB/2024" }, Numbers(invoices));
            Assert.Equal(new[] { "ZO/1/MOB/2024" }, Numbers(List(EDocumentKind.Order)));
            Assert.Equal("FV/2/MOB/2024", opened);
        }

        [Fact]
        public void DraftsList_ListsTheDrafts_AndEnterOpensTheDraftsCard()
        {
            var (numbers, opened) = JobHost.Run(async () =>
            {
                // The draft with Id 100 is stored before the drafts list loads, so OnViewCreating
                // reads it. The list is expected to hold this row and no other.
                UnitOfWork.Instance.DocumentRepository.Upsert(new TalteZa.Entities.Document
                {
                    Id = 100, EKindId = EDocumentKind.Draft, FullNumber = "Brudnopis 1", Date1 = new DateTime(2024, 6, 10), CurrencyId = 1, WarehouseId = 1
                });
                var drafts = new global::Allaren.Modules.Documents.UI.ViewModels.Draft.DocumentsDraftVM();
                await drafts.OnViewCreating();
                var items = ((IEnumerable)drafts.Items).Cast<DocumentListItemVM>().ToList();
                drafts.FocusedItem = items.First();
                drafts.Enter();
                // The card is awaited as object, and its General and Model are reached through
                // dynamic. A missing member therefore fails only at run time, with a
                // RuntimeBinderException.
                var card = await JobHost.Shown<object>();
                await JobHost.Until(() => ((dynamic)card).General.View?.Warehouses != null); // its General page built (it reads the profile's database)
                await JobHost.Close(card);
                return (items.Select(x => x.FullNumber).ToArray(), ((TalteZa.Entities.Document)((dynamic)card).Model).FullNumber);
            });

            Assert.Equal(new[] { "Brudnopis 1" }, numbers);
            Assert.Equal("Brudnopis 1", opened); // a document card over the draft
        }

        [Fact]
        public void CardPositions_HideGroupNameAndCostRows_AndNumberSeriesUnderTheirPosition()
        {
            // There is one row of each type. The group, name and extra-cost rows are the ones
            // expected to disappear, and the series rows follow the plain position they belong to.
            var rows = new List<DocumentPositionListItemModel>
            {
                new DocumentPositionListItemModel { Id = 1, Name = "Napoje", Type = DokumentPozycjaTyp.Grupa },
                new DocumentPositionListItemModel { Id = 2, Name = "Sok" },
                new DocumentPositionListItemModel { Id = 3, Name = "partia A", Type = DokumentPozycjaTyp.Serie },
                new DocumentPositionListItemModel { Id = 4, Name = "partia B", Type = DokumentPozycjaTyp.Serie },
                new DocumentPositionListItemModel { Id = 5, Name = "Opis", Type = DokumentPozycjaTyp.Nazwa },
                new DocumentPositionListItemModel { Id = 6, Name = "Transport", Type = DokumentPozycjaTyp.KosztyDodatkowe },
                new DocumentPositionListItemModel { Id = 7, Name = "Woda" },
            };

            var shown = DocumentHelper.ToVisibleOnCardDocumentPositions(rows);

            // Traced through the rows: Napoje (Grupa) is hidden and Sok becomes 1. Partia A and
            // partia B become 1.1 and 1.2. Opis (Nazwa) and Transport (KosztyDodatkowe) are
            // hidden, and Woda becomes 2. The ".Subindex" part is added only when Subindex is not
            // null.
            Assert.Equal(new[] { "1 Sok", "1.1 partia A", "1.2 partia B", "2 Woda" },
                shown.Select(x => x.Index + (x.Subindex != null ? "." + x.Subindex : "") + " " + x.Name));
        }
    }
}
