/*
 * Runs Allaren document generation on the example profile. Cards are opened the way the app opens
 * them: by Enter on the drafts list, by VendoEntityUIManager.ShowAsync through Card, or by
 * CardManager.ShowCard. Commands are fired by link name through Opened, and JobHost.Until waits
 * for the saves before the asserts read the UnitOfWork.Instance repositories. Records beyond the
 * profile's own are upserted first: a draft with id 100 and one position, or an invoice with id 50
 * whose position has SourceId 4. The last tests check the rules directly: field state helpers for
 * each kind, related records filtered offline, and CanGenerate.
 */
using System;
using System.Collections;
using System.Linq;
using Allaren.Framework;
using Allaren.Modules.Documents.Data.Models;
using Allaren.Modules.Documents.Data.Repositories;
using Allaren.Modules.Documents.UI.Controllers;
using Allaren.Modules.Documents.UI.FieldsStates;
using Allaren.Modules.Documents.UI.ViewModels;
using Allaren.UI.EntityUI;
using FenraNix.UI;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // Documents generated from others (Allaren half) on the example profile: a draft's card turns the draft into an invoice, an order's
    // card generates an invoice of the quantities chosen, a document's card lists its related records, and a shift's card takes the
    // field states exported for its kind; then the rules they rest on.
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentGenerationTests : IDisposable
    {
        /// <summary>
        /// xUnit makes one profile for each test instance, and Dispose releases it.
        /// </summary>
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        private static Document Draft()
        {
            // The draft's series "MOB " has a trailing space, and the invoice made from it is
            // asserted to carry "MOB", so the space is dropped on the way.
            var draft = new Document
            {
                Id = 100, EKindId = EDocumentKind.Draft, FullNumber = "Brudnopis 1", Series = "MOB ", Date1 = DateTime.Today, Date2 = DateTime.Today,
                PaymentDate = DateTime.Today, CurrencyId = 1, WarehouseId = 1, BranchId = 1, BuyerClientId = 1, PaymentFormId = 1, PriceGroupId = 1, TraderId = 21
            };
            UnitOfWork.Instance.DocumentRepository.Upsert(draft);
            // The position works out as 12 × 1.20 = 14.40 net and 12 × 1.48 = 17.76 gross, and it
            // is marked as a draft position.
            UnitOfWork.Instance.DocumentPositionRepository.Upsert(new DocumentPosition
            {
                Id = 100, DocumentId = 100, ArticleId = 1, Name = "Woda mineralna 0,5 l", Quantity = 12, UnitId = 1, VatRatePercent = 23,
                NetPrice = 1.20m, GrossPrice = 1.48m, NetValue = 14.40m, GrossValue = 17.76m, CurrencyId = 1, CurrencyExchange = 1, IsDraftPosition = true
            });
            return draft;
        }

        /// <summary>
        /// A window's model is taken from its view context if there is one, and otherwise from the
        /// window itself. If that model is a UIModelContext, its inner Model is compared instead.
        /// Only windows that are not closed count.
        /// </summary>
        private static bool IsOpen(object model) => UIAppContext.Current.WindowManager.Windows
            .Any(x => !x.IsClosed && ((x.ViewContext?.Model ?? x.Model) is UIModelContext c ? c.Model : x.ViewContext?.Model ?? x.Model) == model);

        /// <summary>Runs a command of the card's controller by its name, as its button does; the window it opens is given back.</summary>
        private static async System.Threading.Tasks.Task<T> Opened<T>(object card, string command) where T : class
        {
            // The command's task is not awaited, so the method returns as soon as the window of
            // type T appears while the command goes on.
            _ = UIManager.ExecuteAsync(card, UICommand.Link(command));
            return await JobHost.Shown<T>();
        }

        [Fact]
        public void Draft_TurnedIntoAnInvoiceOnItsCard_IsSavedAsTheInvoiceWithItsPositions()
        {
            // The draft is stored before the job, so the drafts list finds it when its view is
            // created.
            Draft();
            var (invoice, positions, draftLeft) = JobHost.Run(async () =>
            {
                var drafts = new global::Allaren.Modules.Documents.UI.ViewModels.Draft.DocumentsDraftVM();
                await drafts.OnViewCreating();
                // Single throws unless the draft just stored is the only draft listed.
                drafts.FocusedItem = ((IEnumerable)drafts.Items).Cast<DocumentListItemVM>().Single();
                drafts.Enter();
                var card = await JobHost.Shown<DocumentVM>();

                var generating = await Opened<DocumentGeneratingVM>(card, nameof(DocumentController.CreateInvoiceFromDraft));
                await UIManager.ExecuteAsync(generating, UICommand.Link(nameof(DocumentGeneratingController.Generate)));
                // Generating from a draft removes draft 100 from the repository, so the test polls
                // until it is gone.
                await JobHost.Until(() => UnitOfWork.Instance.DocumentRepository.Get(100) == null);
                await JobHost.Until(() => !IsOpen(card)); // the draft's card closes: the draft is gone

                // generating.Model.Id holds the id of the invoice made from the draft.
                var invoice = UnitOfWork.Instance.DocumentRepository.Get(generating.Model.Id);
                var positions = UnitOfWork.Instance.DocumentPositionRepository.GetByDocument(invoice.Id.Value).ToList();
                return (invoice, positions, UnitOfWork.Instance.DocumentRepository.Get(100));
            });

            Assert.Equal((EDocumentKind.Invoice, 1, "MOB"), (invoice.EKindId, invoice.BuyerClientId, invoice.Series));
            // The 12 units at 14.40 net are carried over from the draft's position unchanged.
            Assert.Equal(new[] { "Woda mineralna 0,5 l 12 14.40" }, positions.Select(x => $"{x.Name} {x.Quantity:0.##} {x.NetValue:0.00}"));
            Assert.Null(draftLeft); // the draft became the invoice
        }
            /// <summary>The document's card as the entity UI manager opens it.</summary>
        private static System.Threading.Tasks.Task<DocumentVM> Card(Document document)
        {
            _ = VendoEntityUIManager.ShowAsync(document);
            return JobHost.Shown<DocumentVM>();
        }

        [Fact]
        public void Order_GeneratesAnInvoiceOnItsCard_OfTheQuantityChosen_AndStaysAsItsSource()
        {
            var (invoice, positions, order) = JobHost.Run(async () =>
            {
                // Document 3 is the order used by the following tests too, and its one position is
                // for 10 kg.
                var card = await Card(UnitOfWork.Instance.DocumentRepository.Get(3)); // ZO/1/MOB/2024: 10 kg of coffee
                var generating = await Opened<DocumentGeneratingVM>(card, nameof(DocumentController.GenerateInvoice));
                // Only 4 of the 10 kg are taken into the invoice.
                generating.Items.SelectedPositions.Single().Quantity = 4;
                await UIManager.ExecuteAsync(generating, UICommand.Link(nameof(DocumentGeneratingController.Generate)));
                await JobHost.Until(() => generating.Model.Id != null);
                await JobHost.Close(card);

                var invoice = UnitOfWork.Instance.DocumentRepository.Get(generating.Model.Id);
                return (invoice, UnitOfWork.Instance.DocumentPositionRepository.GetByDocument(invoice.Id.Value).ToList(), UnitOfWork.Instance.DocumentRepository.Get(3));
            });

            Assert.Equal((EDocumentKind.Invoice, order.BuyerClientId), (invoice.EKindId, invoice.BuyerClientId));
            // 4 kg at 279.60 net comes to 69.90 per kg. SourceId 4 points the invoice position
            // back to the order's position.
            Assert.Equal(new[] { "Kawa ziarnista 1 kg 4 279.60 4" }, positions.Select(x => $"{x.Name} {x.Quantity:0.##} {x.NetValue:0.00} {x.SourceId}"));
            // Unlike the draft, the order stays in the repository as an order after generating.
            Assert.Equal(EDocumentKind.Order, order.EKindId);
        }

        [Fact]
        public void OrderCardOfTheDocumentsPage_GeneratesAnInvoice_ThatItsRelatedDocumentsList()
        {
            var (listed, invoiceId) = JobHost.Run(async () =>
            {
                // ShowCard opens the TalteZa DocumentVM and not the Allaren one, so the command
                // names below come from the TalteZa controller.
                CardManager.ShowCard<Document>(3); // the card the TalteZa documents page opens (the host's SaleDocuments)
                var card = await JobHost.Shown<TalteZa.Modules.Documents.ViewModels.DocumentVM>();
                var generating = await Opened<DocumentGeneratingVM>(card, nameof(TalteZa.Modules.Documents.Controllers.DocumentController.GenerateInvoice));
                await UIManager.ExecuteAsync(generating, UICommand.Link(nameof(DocumentGeneratingController.Generate)));
                await JobHost.Until(() => generating.Model.Id != null);
                var related = await Opened<DocumentsRelatedObjectsVM>(card, nameof(TalteZa.Modules.Documents.Controllers.DocumentController.RelatedDocuments));
                await related.OnViewCreating();
                // Only the ids are kept, so the assert can compare them with the new invoice's id.
                var items = ((IEnumerable)related.Items).Cast<RecordInfoVM>().Select(x => x.Id).ToArray();
                await JobHost.Close(related);
                await JobHost.Close(card);
                return (items, generating.Model.Id.Value);
            });

            // The order's related list holds exactly one record, the invoice just generated.
            Assert.Equal(new[] { invoiceId }, listed);
        }

        [Fact]
        public void DocumentCard_ListsTheRelatedRecords_AndEnterOpensTheirCard()
        {
            // The invoice is built outside the job and stored inside it, before the order's card
            // opens.
            var invoice = new Document { Id = 50, EKindId = EDocumentKind.Invoice, FullNumber = "FV/9/MOB/2024", Date1 = DateTime.Today, CurrencyId = 1, WarehouseId = 1, BranchId = 1 };
            var (listed, opened) = JobHost.Run(async () =>
            {
                UnitOfWork.Instance.DocumentRepository.Upsert(invoice);
                // SourceId 4 ties this position to the order's position, which is how the order's
                // related list finds invoice 50.
                UnitOfWork.Instance.DocumentPositionRepository.Upsert(new DocumentPosition { Id = 50, DocumentId = 50, ArticleId = 4, Name = "Kawa ziarnista 1 kg", Quantity = 4, UnitId = 2, CurrencyId = 1, CurrencyExchange = 1, SourceId = 4 });

                var card = await Card(UnitOfWork.Instance.DocumentRepository.Get(3));
                var related = await Opened<DocumentsRelatedObjectsVM>(card, nameof(DocumentController.RelatedDocuments));
                await related.OnViewCreating();
                var items = ((IEnumerable)related.Items).Cast<RecordInfoVM>().ToList();
                // Single throws unless exactly one related record is listed.
                related.FocusedItem = items.Single();
                // Enter opens the card of the focused record, which is awaited as a DocumentVM and
                // closed straight away.
                related.Enter();
                var opened = await JobHost.Shown<DocumentVM>();
                // The windows are closed in the reverse order of opening: the related card, then
                // the list, then the order.
                await JobHost.Close(opened);
                await JobHost.Close(related);
                await JobHost.Close(card);
                return (items.Select(x => $"{x.DataType}: {x.Display}").ToArray(), opened.Model.FullNumber);
            });

            Assert.Equal(new[] { "FinanseDokument: FV/9/MOB/2024" }, listed);
            Assert.Equal("FV/9/MOB/2024", opened);
        }

        // The card (as the related documents open it) shows its buyer, receiver, status and price group by their names.
        [Fact]
        public void DocumentCard_ShowsItsClientsStatusAndPriceGroupByName()
        {
            var shown = JobHost.Run(async () =>
            {
                var card = await Card(UnitOfWork.Instance.DocumentRepository.Get(1)); // FV/1/MOB/2024
                await JobHost.Until(() => card.General.View != null); // its General page built (Execute keeps its action till then)
                string[] texts = null;
                await card.General.Execute(x =>
                {
                    // This local function looks up one key in a lookup and returns the text of the
                    // single match.
                    string Text(FenraNix.UI.Components.IItemLookup lookup, object key) => lookup.Lookup(new[] { key }).Single().ToString();
                    texts = new[] { Text(x.BuyerClientLookup, x.BuyerClient), Text(x.ReceiverClientLookup, x.ReceiverClient), Text(x.StatusesLookup, x.StatusId), Text(x.PriceGroupsLookup, x.PriceGroupId) };
                });
                await JobHost.Close(card);
                return texts;
            });

            // The buyer and the receiver of FV/1/MOB/2024 are the same client, so the first two
            // texts match.
            Assert.Equal(new[] { "Hurtownia Alfa Sp. z o.o.", "Hurtownia Alfa Sp. z o.o.", "Zrealizowany", "Hurtowa" }, shown);
        }

        [Fact]
        public void ShiftCard_TakesTheFieldStatesExportedForItsKind()
        {
            var general = JobHost.Run(async () =>
            {
                // the card's data page, as the card makes it for its record
                var shift = new Document { EKindId = EDocumentKind.InterWarehouseShift, Date1 = DateTime.Today, CurrencyId = 1, WarehouseId = 1, Warehouse2Id = 2, BranchId = 1 };
                // The data page is built for a shift that is never stored, with a function that
                // returns it, and no card is opened.
                return await VendoAsyncClassFactory.Create<DocumentGeneralVM>(x => x.SetInitializationParameters(() => shift));
            });

            Assert.IsType<InterWarehouseShiftStatesHelper>(general.FieldsStateHelper);
            // For a shift, both warehouse fields can be read and carry the source and target
            // labels.
            Assert.Equal((true, "Magazyn źródłowy", true, "Magazyn docelowy"), (general.WarehouseIdCanRead, general.WarehouseName, general.Warehouse2IdCanRead, general.Warehouse2Name));
            // The description field cannot be read on a shift.
            Assert.False(general.DescriptionCanRead);
            Assert.False(general.PaymentFormIdCanRead);
        }
            [Fact]
        public void FieldStates_AreTheExportedHelpersOfTheKind_ElseTheKindsOwn()
        {
            // The first argument is a plain object. The shift gets the exported Allaren helper,
            // while the invoice gets TalteZa's own InvoiceFieldStatesHelper.
            Assert.IsType<InterWarehouseShiftStatesHelper>(TalteZa.Data.Helpers.DocumentFieldStatesHelper.GetHelperForKind(new object(), EDocumentKind.InterWarehouseShift));
            Assert.IsType<TalteZa.Data.Helpers.InvoiceFieldStatesHelper>(TalteZa.Data.Helpers.DocumentFieldStatesHelper.GetHelperForKind(new object(), EDocumentKind.Invoice));
        }

        [Fact]
        public void RelatedRecords_Offline_AreTheGeneratedDocumentsAndTheSources_AsTheFilterAsks()
        {
            // A new filter is made on each call, and ask sets its flags before the repository is
            // asked. The method waits on Result to get the displays.
            string[] Related(int id, Action<DocumentsRelatedObjectsFiltersModel> ask = null)
            {
                var filter = new DocumentsRelatedObjectsFiltersModel();
                ask?.Invoke(filter);
                return UnitOfWork.Instance.DocumentRepository.GetRelatedElements(id, filter).Result.Select(x => x.Display).ToArray();
            }

            // This is the same invoice 50 as above, stored here outside any job.
            UnitOfWork.Instance.DocumentRepository.Upsert(new Document { Id = 50, EKindId = EDocumentKind.Invoice, FullNumber = "FV/9/MOB/2024", Date1 = DateTime.Today, CurrencyId = 1, WarehouseId = 1, BranchId = 1 });
            UnitOfWork.Instance.DocumentPositionRepository.Upsert(new DocumentPosition { Id = 50, DocumentId = 50, ArticleId = 4, Name = "Kawa", Quantity = 4, UnitId = 2, CurrencyId = 1, CurrencyExchange = 1, SourceId = 4 });

            // With the default filter, order 3 lists the invoice generated from it and invoice 50
            // lists its source order.
            Assert.Equal(new[] { "FV/9/MOB/2024" }, Related(3));
            Assert.Equal(new[] { "ZO/1/MOB/2024" }, Related(50));
            // With ZrodlaRealizacji set, the invoice still lists the order it came from.
            Assert.Equal(new[] { "ZO/1/MOB/2024" }, Related(50, x => x.ZrodlaRealizacji = true));
            // With Generowane set, the invoice lists nothing, since no document was generated from
            // it.
            Assert.Empty(Related(50, x => x.Generowane = true));
            // With Zlecenia set, the order lists nothing.
            Assert.Empty(Related(3, x => x.Zlecenia = true));
        }

        [Fact]
        public void Generation_TakesOnlyPositionsOfAQuantity()
        {
            var (none, some) = JobHost.Run(async () =>
            {
                // The receipt is generated from document 1, so its positions are offered as
                // selected.
                var generating = await VendoAsyncClassFactory.Create<DocumentGeneratingVM>(x => x.SetInitializationParameters(UnitOfWork.Instance.DocumentRepository.Get(1), EDocumentKind.Receipt));
                var controller = new DocumentGeneratingController();
                var positions = generating.Items.SelectedPositions;
                // With only the first position at zero, the second still has a quantity, so
                // generating stays available.
                positions[0].Quantity = 0;
                var some = controller.CanGenerate(generating);
                // With both positions at zero, nothing is left to take, so generating becomes
                // unavailable.
                positions[1].Quantity = 0;
                return (controller.CanGenerate(generating), some);
            });

            // The tuple is ordered (some, none), so the expected value reads (true, false).
            Assert.Equal((true, false), (some.Available, none.Available));
        }
    }
}
