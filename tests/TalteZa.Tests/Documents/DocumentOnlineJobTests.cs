using System.Collections;
using System.Linq;
using FenraNix.UI;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Documents
{
    // Documents on an online profile (the API stand-in): an order's card shows its realization report (ordered, realized, cancelled
    // and remaining quantity of each of its positions, as the server counts them from the documents generated from it); a document
    // added for a service order gets a position priced by the server's result prices, and the order lists the document among its own;
    // a position's price changed on its card is its price on its row and in the document's sums; a draft's position is priced by the server
    // too, and the document lists offer Add.
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentOnlineJobTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public DocumentOnlineJobTests(ApiServerFixture api) : base(api)
        {
        }

        private static async System.Threading.Tasks.Task<string[]> RealizationReport(int documentId)
        {
            CardManager.ShowCard<Document>(documentId);
            var card = await JobHost.Shown<DocumentVM>();
            _ = UIManager.ExecuteAsync(card, UICommand.Link(nameof(DocumentController.ShowRealizationReport)));
            var report = await JobHost.Shown<DocumentOrderInformationVM>();
            var rows = ((IEnumerable)report.Items).Cast<DocumentOrderInformationItemVM>()
                .Select(x => $"{x.Code} {x.Adopted:0.##} {x.Completed:0.##} {x.Canceled:0.##} {x.Remained:0.##}").ToArray();
            await JobHost.Close(report);
            await JobHost.Close(card);
            return rows;
        }

        [Fact]
        public void OrdersRealizationReport_CountsWhatTheDocumentsGeneratedFromTheOrderHold()
        {
            var before = JobHost.Run(() => RealizationReport(2)); // ZO/1/2026: 50 x water, FV/1/2026 generated from it
            var position = DocumentHelper.CreatePosition(UnitOfWork.Instance.DocumentRepository.Get(1), 1);
            position.Quantity = 20;
            UnitOfWork.Instance.DocumentPositionRepository.Upsert(position);
            var after = JobHost.Run(() => RealizationReport(2));

            Assert.Equal(new[] { "WODA05 50 0 0 50" }, before);
            Assert.Equal(new[] { "WODA05 50 20 0 30" }, after);
        }

        [Fact]
        public void OrdersDocument_GetsAPositionPricedByTheServer_AndIsListedByTheOrder()
        {
            var document = DocumentHelper.CreateDocument(EDocumentKind.Invoice, 1, null, 1, true); // ALFA, for ZL/1/2026
            UnitOfWork.Instance.DocumentRepository.Upsert(document);
            JobHost.Run(async () =>
            {
                CardManager.ShowCard(DocumentHelper.CreatePosition(document, 1), _ => { }); // what the document card's Add does with the article picked
                var card = await JobHost.Shown<DocumentPositionVM>();
                card.Quantity = 10;
                await JobHost.Ok(card);
                return true;
            });

            var listed = UnitOfWork.Instance.DocumentPositionRepository.GetDocumentPositionList(document.Id.Value)
                .Select(x => $"{x.ArticleCode} {x.Quantity:0.##} {x.Price:0.00} {x.NetValue:0.00}");
            var ordersDocuments = UnitOfWork.Instance.DocumentRepository.GetDocumentList(orderId: 1).Select(x => x.Id);

            Assert.Equal(new[] { "WODA05 10 1.20 12.00" }, listed); // ALFA's price group 1
            Assert.Equal(new[] { 1, document.Id.Value }, ordersDocuments.OrderBy(x => x)); // FV/1/2026 and the new one, not ZO/1/2026
        }

        // Two new positions saved in one call get the server's IDs: saved again, they are updated, not added a second time.
        [Fact]
        public void TwoNewPositionsSavedTogether_AreNotAddedAgainByTheNextSave()
        {
            var document = DocumentHelper.CreateDocument(EDocumentKind.Invoice, 1); // ALFA
            UnitOfWork.Instance.DocumentRepository.Upsert(document);
            var positions = new[] { DocumentHelper.CreatePosition(document, 1), DocumentHelper.CreatePosition(document, 4) };
            foreach (var position in positions)
                position.Quantity = 10;
            UnitOfWork.Instance.DocumentPositionRepository.Upsert(positions);
            UnitOfWork.Instance.DocumentPositionRepository.Upsert(positions);

            Assert.Equal(2, UnitOfWork.Instance.DocumentPositionRepository.GetDocumentPositionList(document.Id.Value).Count);
        }

        // A position's price changed on its card (what the Positions tab's Enter opens) is its price on its row and in the document's sums.
        [Fact]
        public void PositionsPriceChangedOnItsCard_IsListedAndCountedInTheDocumentsSums()
        {
            var document = DocumentHelper.CreateDocument(EDocumentKind.Invoice, 1); // ALFA
            UnitOfWork.Instance.DocumentRepository.Upsert(document);
            var position = DocumentHelper.CreatePosition(document, 1);
            position.Quantity = 10;
            UnitOfWork.Instance.DocumentPositionRepository.Upsert(position);
            JobHost.Run(async () =>
            {
                CardManager.ShowCard<DocumentPosition>(position.Id, _ => { });
                var card = await JobHost.Shown<DocumentPositionVM>();
                card.NetPrice = 2.00m;
                await JobHost.Ok(card);
                return true;
            });

            var listed = UnitOfWork.Instance.DocumentPositionRepository.GetDocumentPositionList(document.Id.Value).Select(x => $"{x.Quantity:0.##} x {x.Price:0.00}");
            var sums = UnitOfWork.Instance.DocumentRepository.Get(document.Id.Value);

            Assert.Equal(new[] { "10 x 2.00" }, listed);
            Assert.Equal((20.00m, 4.60m, 24.60m), (sums.NetValue, sums.VatValue, sums.GrossValue));
        }

        // A position in a foreign currency (euro at 4.00) changed online: the server gets its net price in the document's currency
        // (8.00, not the euro's 2.00), as its gross price (9.84) and a new position's net price.
        [Fact]
        public void ForeignCurrencyPositionChanged_ReachesTheServerPricedInTheDocumentsCurrency()
        {
            var document = DocumentHelper.CreateDocument(EDocumentKind.Invoice, 1); // ALFA
            UnitOfWork.Instance.DocumentRepository.Upsert(document);
            var position = DocumentHelper.CreatePosition(document, 1);
            position.Quantity = 10;
            UnitOfWork.Instance.DocumentPositionRepository.Upsert(position);
            (position.CurrencyExchange, position.NetPrice, position.GrossPrice, position.NetPriceDocumentCurrency, position.GrossPriceDocumentCurrency) = (4m, 2.00m, 2.46m, 8.00m, 9.84m);
            UnitOfWork.Instance.DocumentPositionRepository.Upsert(position);

            Assert.Equal(new[] { "8.00 9.84" }, UnitOfWork.Instance.DocumentPositionRepository.GetDocumentPositionList(document.Id.Value).Select(x => $"{x.NetPrice:0.00} {x.GrossPrice:0.00}"));
        }

        // A draft (kept on the device, unknown to the server): Add on its card picks an article, and the new position's card comes
        // priced by the server's result prices in the program's list price group (Hurtowa).
        [Fact]
        public void DraftsAdd_OpensThePositionPricedByTheServer()
        {
            var position = JobHost.Run(async () =>
            {
                CardManager.ShowCreateDocumentDraftCard();
                var draft = await JobHost.Shown<DocumentDraftVM>();
                _ = UIManager.ExecuteAsync(draft, UICommand.Link(nameof(DocumentDraftController.Add)));
                var articles = await JobHost.Shown<TalteZa.Modules.Articles.ViewModels.ArticlesVM>();
                await JobHost.Until(() => ((IEnumerable)articles.Items).Cast<object>().Any());
                articles.FocusedItem = ((IEnumerable)articles.Items).Cast<global::Allaren.UI.ViewModels.ListItemVM>().Single(x => x.Id == 1);
                await JobHost.Ok(articles);
                return await JobHost.Shown<DocumentDraftPositionVM>();
            });

            Assert.Equal(("Woda mineralna 0,5 l", 1.20m), (position.Model.Name, position.Model.NetPrice));
        }

        // The invoice, receipt and order lists offer Add: the user may write and add documents of their kind.
        [Fact]
        public void DocumentLists_OfferAdd()
        {
            var available = JobHost.Run(async () =>
            {
                await System.Threading.Tasks.Task.Yield();
                var page = new DocumentsPageVM();
                return new[] { DocumentsPageTab.Invoices, DocumentsPageTab.Receipts, DocumentsPageTab.Orders }.Select(tab =>
                {
                    page.SetActiveTab(tab);
                    return new DocumentsPageController().CanAdd(page).Available;
                }).ToArray();
            });

            Assert.Equal(new[] { true, true, true }, available);
        }
    }
}
