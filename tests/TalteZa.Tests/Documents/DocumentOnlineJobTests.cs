using System.Collections;
using System.Linq;
using FenraNix.UI;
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
    // and remaining quantity of each of its positions, as the server counts them).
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
        public void OrdersRealizationReport_ListsItsPositionsRealization()
        {
            var rows = JobHost.Run(() => RealizationReport(2)); // ZO/1/2026

            Assert.Equal(new[] { "WODA05 50 20 5 25" }, rows);
        }
    }
}
