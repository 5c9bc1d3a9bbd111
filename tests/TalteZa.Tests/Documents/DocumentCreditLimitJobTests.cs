using System.Linq;
using FenraNix.UI;
using TalteZa.Data;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Documents
{
    // The buyer's credit limit offline on the synchronized profile (the stand-in's clients and payment forms): an invoice in
    // cash (ALFA's Gotówka) takes a position above the client's limit; on a transfer (BETA's Przelew 14 dni) a first invoice takes
    // one within it, and a second invoice refuses one above what the first left, naming it, and the position is not saved.
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentCreditLimitJobTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public DocumentCreditLimitJobTests(ApiServerFixture api) : base(api)
        {
        }

        [Fact]
        public void InvoicesPositionAboveTheBuyersLimit_IsSavedInCash_AndRefusedOnATransfer()
        {
            var (cash, first, transfer, refusal) = JobHost.Run(async () =>
            {
                TalteZa.AppContext.SetOfflineMode();
                await VendoSynchronizer.CreateSynchronizePlan(true).ExecuteAsync();
                await JobHost.Until(() => !VendoSynchronizer.SynchronizationInProgress);
                var cash = await Position(1); // ALFA
                await JobHost.Ok(cash);
                var first = await Position(2, 100); // BETA: 2268.00 of its 3000
                await JobHost.Ok(first);
                var card = await Position(2);
                var alerts = XamFormsTestHost.AnswerAlerts(Xamarin.Forms.Application.Current.MainPage, true);
                await UIManager.ExecuteAsync(card, UICommand.RequestOk());
                var alert = await XamFormsTestHost.WaitFor(() => alerts.FirstOrDefault());
                await JobHost.Close(card);
                return (cash.Model.DocumentId, first.Model.DocumentId, card.Model.DocumentId, alert.Message);
            });

            Assert.Equal(new[] { "300 5670.00" }, UnitOfWork.Instance.DocumentPositionRepository.GetByDocument(cash).Select(x => $"{x.Quantity:0.##} {x.NetValue:0.00}"));
            Assert.Equal(2268m, UnitOfWork.Instance.DocumentRepository.Get(first).NetValue); // the header sums its position
            Assert.Equal("Przekroczono limit kredytowy: 732PLN", refusal); // what BETA's first invoice left of its 3000
            Assert.Empty(UnitOfWork.Instance.DocumentPositionRepository.GetByDocument(transfer));
        }

        // A new invoice for the client, saved, and the card of its new position of PAP-A4 x quantity, as the document card's Add opens it
        // for the article picked.
        private static async System.Threading.Tasks.Task<DocumentPositionVM> Position(int clientId, decimal quantity = 300)
        {
            var document = DocumentHelper.CreateDocument(EDocumentKind.Invoice, clientId);
            UnitOfWork.Instance.DocumentRepository.Upsert(document);
            CardManager.ShowCard(DocumentHelper.CreatePosition(document, 3), _ => { });
            var card = await JobHost.Shown<DocumentPositionVM>(x => x.Model.DocumentId == document.Id);
            card.Quantity = quantity;
            return card;
        }
    }
}
