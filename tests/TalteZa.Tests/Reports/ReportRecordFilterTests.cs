using System.Collections;
using System.Linq;
using ELMEVEX.UI;
using ELMEVEX.UI.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.ComponentModel;
using TalteZa.Modules.Reports;
using TalteZa.Modules.Reports.Attributes;
using TalteZa.Modules.Reports.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Reports
{
    // A report's filter by a record of another report (online profile): the filter's lookup lists the server's report of the
    // records, the rows chosen there come back as their keys with the server's display text, and the report keeps the rows of them.
    [Collection(nameof(XamFormsTestHost))]
    public class ReportRecordFilterTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public ReportRecordFilterTests(ApiServerFixture api) : base(api)
        {
        }

        // the report's command of that name, as its page registers it
        private static void Run(ReportVM report, string name)
        {
            var command = ((ICustomUICommandManagerProvider)report).GetUICommandManager(typeof(ReportVM)).Commands.OfType<UIDelegateCommand<ReportVM>>().Single(x => x.Name == name);
            command.Owner = report;
            command.Execute();
        }

        [Fact]
        public void ClientsChosenInTheRecordFiltersLookup_AreShownByName_AndNarrowTheReportToTheirRows()
        {
            var (display, keys, topics) = JobHost.Run(async () =>
            {
                var reports = new ReportsVM();
                reports.FocusedItem = ((IEnumerable)reports.Items).Cast<object>().ElementAt(1); // "Zdarzenia wg statusu"
                reports.Enter(reports);
                var report = await JobHost.Shown<ReportVM>();
                await JobHost.Until(() => report.DataSource.Count == 2);

                Run(report, "ShowFilter");
                var filters = await JobHost.Shown<ReportFilterVM>();
                var lookup = filters.CreateModelDescriptor().Members.SelectMany(x => x.Attributes).OfType<UIReportRecordAttribute>().Single();
                var clients = (ReportSelectVM)lookup.GetDataSource();
                await JobHost.Until(() => clients.DataSource.Count == 3);
                clients.SelectedRows = new[] { clients.DataSource[0], clients.DataSource[2] };
                Run(clients, "Choose");
                filters.Arguments.Single(x => x.DisplayName == "Klient").Value = clients.Display.Keys; // the lookup's value (its Keys)
                await JobHost.Close(filters);
                await JobHost.Until(() => report.DataSource.Count == 1);
                var topics = (string)report.DataSource[0, "Temat"];
                await JobHost.Close(report);
                return (clients.Display.Display, clients.Display.Keys, topics);
            });

            Assert.Equal("Alfa Handel S.A., Gamma Serwis", display);
            Assert.Equal(new[] { 1, 3 }, keys);
            Assert.Equal("Spotkanie handlowe", topics);
        }
    }
}
