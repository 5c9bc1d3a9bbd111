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
    // The stock offline on the synchronized profile (the stand-in's WODA05, 240 szt in the main warehouse): a first WZ for GAMMA
    // takes 200 of it, and a second WZ's position above what the first left is refused, naming it, and is not saved.
    [Collection(nameof(XamFormsTestHost))]
    public class DocumentStockJobTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public DocumentStockJobTests(ApiServerFixture api) : base(api)
        {
            // The apps that earlier tests started are gone, so their handlers go too (the offline mode would rebuild a closed app's
            // menu, whose refresh at this test's logout fails and leaves its error open for the next test).
            typeof(TalteZa.AppContext).GetField(nameof(TalteZa.AppContext.OnlineModeChanged), BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        [Fact]
        public void SecondIssuesPositionAboveWhatTheFirstLeft_IsRefused()
        {
            var (second, refusal) = JobHost.Run(async () =>
            {
                TalteZa.AppContext.SetOfflineMode();
                await VendoSynchronizer.CreateSynchronizePlan(true).ExecuteAsync();
                await JobHost.Until(() => !VendoSynchronizer.SynchronizationInProgress);
                await JobHost.Ok(await Position(200));
                var card = await Position(100);
                var alerts = XamFormsTestHost.AnswerAlerts(Xamarin.Forms.Application.Current.MainPage, true);
                await UIManager.ExecuteAsync(card, UICommand.RequestOk());
                var alert = await XamFormsTestHost.WaitFor(() => alerts.FirstOrDefault());
                await JobHost.Close(card);
                return (card.Model.DocumentId, alert.Message);
            });

            Assert.Contains("Ilość nie może przekraczać limitu 40 szt", refusal);
            Assert.Empty(UnitOfWork.Instance.DocumentPositionRepository.GetByDocument(second));
        }

        // A new WZ for GAMMA, saved, and the card of its new position of WODA05 x quantity, as the document card's Add opens it.
        private static async System.Threading.Tasks.Task<DocumentPositionVM> Position(decimal quantity)
        {
            var document = DocumentHelper.CreateDocument(EDocumentKind.ExternalIssue, 3);
            UnitOfWork.Instance.DocumentRepository.Upsert(document);
            CardManager.ShowCard(DocumentHelper.CreatePosition(document, 1), _ => { });
            var card = await JobHost.Shown<DocumentPositionVM>(x => x.Model.DocumentId == document.Id);
            card.Quantity = quantity;
            return card;
        }
    }
}
