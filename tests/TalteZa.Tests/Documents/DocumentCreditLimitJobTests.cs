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
    // cash (ALFA's Gotówka) takes a position above the client's limit, one on a transfer (BETA's Przelew 14 dni) refuses it,
    // naming what is left of the limit, and the position is not saved.
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentCreditLimitJobTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public DocumentCreditLimitJobTests(ApiServerFixture api) : base(api)
        {
        }

        [Fact]
        public void InvoicesPositionAboveTheBuyersLimit_IsSavedInCash_AndRefusedOnATransfer()
        {
            var (cash, transfer, refusal) = JobHost.Run(async () =>
            {
                TalteZa.AppContext.SetOfflineMode();
                await VendoSynchronizer.CreateSynchronizePlan(true).ExecuteAsync();
                await JobHost.Until(() => !VendoSynchronizer.SynchronizationInProgress);
                var cash = await Position(1); // ALFA
                await JobHost.Ok(cash);
                var card = await Position(2); // BETA
                var alerts = XamFormsTestHost.AnswerAlerts(Xamarin.Forms.Application.Current.MainPage, true);
                await UIManager.ExecuteAsync(card, UICommand.RequestOk());
                var alert = await XamFormsTestHost.WaitFor(() => alerts.FirstOrDefault());
                await JobHost.Close(card);
                return (cash.Model.DocumentId, card.Model.DocumentId, alert.Message);
            });

            Assert.Equal(new[] { "300 5670.00" }, UnitOfWork.Instance.DocumentPositionRepository.GetByDocument(cash).Select(x => $"{x.Quantity:0.##} {x.NetValue:0.00}"));
            Assert.Equal("Przekroczono limit kredytowy: 3000PLN", refusal); // BETA's whole limit: no open document of its own
            Assert.Empty(UnitOfWork.Instance.DocumentPositionRepository.GetByDocument(transfer));
        }

        // A new invoice for the client, saved, and the card of its new position of PAP-A4 x 300, as the document card's Add opens it
        // for the article picked.
        private static async System.Threading.Tasks.Task<DocumentPositionVM> Position(int clientId)
        {
            var document = DocumentHelper.CreateDocument(EDocumentKind.Invoice, clientId);
            UnitOfWork.Instance.DocumentRepository.Upsert(document);
            CardManager.ShowCard(DocumentHelper.CreatePosition(document, 3), _ => { });
            var card = await JobHost.Shown<DocumentPositionVM>(x => x.Model.DocumentId == document.Id);
            card.Quantity = 300;
            return card;
        }
    }
}
