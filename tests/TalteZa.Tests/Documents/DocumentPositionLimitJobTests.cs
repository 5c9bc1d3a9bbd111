using System.Linq;
using System.Reflection;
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
    // A position's limits offline on the synchronized profile (the stand-in's clients, payment forms and stocks): the buyer's
    // credit limit and the stock that the documents made on the device have left.
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentPositionLimitJobTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public DocumentPositionLimitJobTests(ApiServerFixture api) : base(api)
        {
            // The apps that earlier tests started are gone, so their handlers go too (the offline mode would rebuild a closed app's
            // menu, whose refresh at this test's logout fails and leaves its error open for the next test).
            typeof(TalteZa.AppContext).GetField(nameof(TalteZa.AppContext.OnlineModeChanged), BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        // An invoice in cash (ALFA's Gotówka) takes a position above the client's limit; on a transfer (BETA's Przelew 14 dni) a
        // first invoice takes one within it, and a second invoice refuses one above what the first left, naming it, and the
        // position is not saved.
        [Fact]
        public void InvoicesPositionAboveTheBuyersLimit_IsSavedInCash_AndRefusedOnATransfer()
        {
            var (cash, first, transfer, refusal) = JobHost.Run(async () =>
            {
                await Synchronize();
                var cash = await Position(EDocumentKind.Invoice, 1, 3, 300); // ALFA, PAP-A4
                await JobHost.Ok(cash);
                var first = await Position(EDocumentKind.Invoice, 2, 3, 100); // BETA: 2268.00 of its 3000
                await JobHost.Ok(first);
                var card = await Position(EDocumentKind.Invoice, 2, 3, 300);
                return (cash.Model.DocumentId, first.Model.DocumentId, card.Model.DocumentId, await Refusal(card));
            });

            Assert.Equal(new[] { "300 5670.00" }, UnitOfWork.Instance.DocumentPositionRepository.GetByDocument(cash).Select(x => $"{x.Quantity:0.##} {x.NetValue:0.00}"));
            Assert.Equal(2268m, UnitOfWork.Instance.DocumentRepository.Get(first).NetValue); // the header sums its position
            Assert.Equal("Przekroczono limit kredytowy: 732PLN", refusal); // what BETA's first invoice left of its 3000
            Assert.Empty(UnitOfWork.Instance.DocumentPositionRepository.GetByDocument(transfer));
        }

        // WODA05 has 240 szt in the main warehouse: a first WZ for GAMMA takes 200 of it, and a second WZ's position above what
        // the first left is refused, naming it, and is not saved.
        [Fact]
        public void SecondIssuesPositionAboveWhatTheFirstLeft_IsRefused()
        {
            var (second, refusal) = JobHost.Run(async () =>
            {
                await Synchronize();
                await JobHost.Ok(await Position(EDocumentKind.ExternalIssue, 3, 1, 200));
                var card = await Position(EDocumentKind.ExternalIssue, 3, 1, 100);
                return (card.Model.DocumentId, await Refusal(card));
            });

            Assert.Contains("Ilość nie może przekraczać limitu 40 szt", refusal);
            Assert.Empty(UnitOfWork.Instance.DocumentPositionRepository.GetByDocument(second));
        }

        // The profile offline, with the server's data.
        private static async System.Threading.Tasks.Task Synchronize()
        {
            TalteZa.AppContext.SetOfflineMode();
            await VendoSynchronizer.CreateSynchronizePlan(true).ExecuteAsync();
            await JobHost.Until(() => !VendoSynchronizer.SynchronizationInProgress);
        }

        // A new document of the kind for the client, saved, and the card of its new position of the article x quantity, as the
        // document card's Add opens it for the article picked.
        private static async System.Threading.Tasks.Task<DocumentPositionVM> Position(EDocumentKind kind, int clientId, int articleId, decimal quantity)
        {
            var document = DocumentHelper.CreateDocument(kind, clientId);
            UnitOfWork.Instance.DocumentRepository.Upsert(document);
            CardManager.ShowCard(DocumentHelper.CreatePosition(document, articleId), _ => { });
            var card = await JobHost.Shown<DocumentPositionVM>(x => x.Model.DocumentId == document.Id);
            card.Quantity = quantity;
            return card;
        }

        // The card's Ok, refused: the alert's message; the card is closed.
        private static async System.Threading.Tasks.Task<string> Refusal(DocumentPositionVM card)
        {
            var alerts = XamFormsTestHost.AnswerAlerts(Xamarin.Forms.Application.Current.MainPage, true);
            await UIManager.ExecuteAsync(card, UICommand.RequestOk());
            var alert = await XamFormsTestHost.WaitFor(() => alerts.FirstOrDefault());
            await JobHost.Close(card);
            return alert.Message;
        }
    }
}
