using System;
using System.Collections;
using System.Linq;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // Documents on the example profile: a new invoice for a client (CardManager), its Add position picks an article from
    // the list, and the new position's card comes priced by the price-list algorithm (001) from the client's price group
    // and the discounts that apply to him; the user enters the quantity and presses Ok, and the position is saved.
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentJobTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void NewInvoicesPosition_IsPricedFromTheClientsPriceGroupAndDiscounts_AndSaved()
        {
            var (position, document) = JobHost.Run(async () =>
            {
                CardManager.ShowCreateDocumentCard(EDocumentKind.Invoice, clientId: 1);
                var document = await JobHost.Shown<DocumentVM>();
                new DocumentController().AddPosition(document);
                var articles = await JobHost.Shown<ArticlesVM>();
                articles.FocusedItem = ((IEnumerable)articles.Items).Cast<global::Allaren.UI.ViewModels.ListItemVM>().Single(x => x.Id == 1);
                await JobHost.Ok(articles);
                var position = await JobHost.Shown<DocumentPositionVM>();
                position.Quantity = 10;
                await JobHost.Ok(position);
                return (position, document);
            });

            Assert.Equal(1, position.Model.ArticleId);
            Assert.Equal(1.20m, position.Model.NetBasePrice);   // the client's price group (Hurtowa), not the list's first (1.50)
            Assert.Equal(10m, position.DiscountPercent);         // the campaign the client takes part in
            Assert.Equal(1.08m, position.NetPrice);
            Assert.Equal(1.33m, position.GrossPrice);            // VAT 23%
            var saved = UnitOfWork.Instance.DocumentPositionRepository.GetByDocument(document.Model.Id.Value).Single();
            Assert.Equal((10m, 10.80m), (saved.Quantity, saved.NetValue));
        }

        // A new invoice for a client who pays in cash (BETA: Gotówka, 7 days' payment period) is due on its day.
        [Fact]
        public void NewInvoice_ForAClientPayingInCash_IsDueOnItsDay()
        {
            var document = DocumentHelper.CreateDocument(EDocumentKind.Invoice, 2);

            Assert.Equal(DateTime.Today, document.PaymentDate);
        }

        // A closed invoice's card offers no Add on its General tab, where Add adds a position.
        [Fact]
        public void ClosedInvoicesCard_OffersNoAddOnItsGeneralTab()
        {
            var document = DocumentHelper.CreateDocument(EDocumentKind.Invoice, 2);
            document.IsClosed = true;
            UnitOfWork.Instance.DocumentRepository.Upsert(document);
            var offered = JobHost.Run(async () =>
            {
                CardManager.ShowCard<Document>(document.Id.Value);
                var card = await JobHost.Shown<DocumentVM>(x => x.Model?.Id == document.Id);
                card.GroupTabsActiveTab = "GroupGeneral";
                var offered = new DocumentController().CanAdd(card).Available;
                await JobHost.Close(card);
                return offered;
            });

            Assert.False(offered);
        }

        // CloseDocument on an invoice's card (Yes to its question) closes the document and its card, which saves no copy of its own over it.
        [Fact]
        public void Invoice_ClosedOnItsCard_StaysClosed()
        {
            var document = DocumentHelper.CreateDocument(EDocumentKind.Invoice, 2);
            UnitOfWork.Instance.DocumentRepository.Upsert(document);
            JobHost.Run(async () =>
            {
                CardManager.ShowCard<Document>(document.Id.Value);
                var card = await JobHost.Shown<DocumentVM>(x => x.Model?.Id == document.Id);
                XamFormsTestHost.AnswerAlerts(Xamarin.Forms.Application.Current.MainPage, true);
                _ = FenraNix.UI.UIManager.ExecuteAsync(card, FenraNix.UI.UICommand.Link(nameof(DocumentController.CloseDocument)));
                await JobHost.Closed(card);
                return true;
            });

            Assert.True(UnitOfWork.Instance.DocumentRepository.Get(document.Id).IsClosed);
        }

        // The documents page's Add opens a new document of the active tab's kind (the tab a link or the user chose).
        [Fact]
        public void DocumentsPagesAdd_OpensANewDocumentOfTheActiveTabsKind()
        {
            var kind = JobHost.Run(async () =>
            {
                var page = new DocumentsPageVM();
                page.SetActiveTab(DocumentsPageTab.Receipts);
                new DocumentsPageController().Add(page);
                var card = await JobHost.Shown<DocumentVM>();
                await JobHost.Close(card);
                await System.Threading.Tasks.Task.Delay(300); // the card's callback refreshes the tab's list
                return card.Model.EKindId;
            });

            Assert.Equal(EDocumentKind.Receipt, kind);
        }
    }
}
