using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using TalteZa.Modules.Reports;
using TalteZa.Modules.Reports.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Reports
{
    // A report of the server (online profile) as the user narrows it: its page offers Filtry and Drukuj, the filter typed
    // in the Filtry dialog reaches the server's query when the dialog closes, and the search text narrows the rows further.
    [Collection(nameof(XamFormsTestHost))]
    public class ReportFiltersTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public ReportFiltersTests(ApiServerFixture api) : base(api)
        {
        }

        private static string[] Codes(ReportVM report) => Enumerable.Range(0, report.DataSource.Count).Select(i => (string)report.DataSource[i, "Kod"]).ToArray();

        // the first report of the list (Klienci i zadłużenie), opened
        private static Task<ReportVM> OpenFirstReport()
        {
            var reports = new ReportsVM();
            reports.FocusedItem = ((IEnumerable)reports.Items).Cast<object>().First();
            reports.Enter(reports);
            return JobHost.Shown<ReportVM>();
        }

        [Fact]
        public void FilterTypedInTheReportsFilterDialog_NarrowsItsRows_AndTheSearchNarrowsThemFurther()
        {
            var (menu, all, filtered, searched) = JobHost.Run(async () =>
            {
                var report = await OpenFirstReport();
                var all = Codes(report);
                var menu = await XamFormsTestHost.WaitFor(() => JobHost.Menu().Length > 0 ? JobHost.Menu() : null);

                menu.First(x => x.Caption == "Filtry").OnClick(null);
                var filters = await JobHost.Shown<ReportFilterVM>();
                filters.Arguments.Single(x => x.DisplayName == "Miejscowość").Value = "Kraków";
                await JobHost.Close(filters);
                await JobHost.Until(() => report.DataSource.Count == 1);
                var filtered = Codes(report);

                report.SearchText = "Gamma";
                await JobHost.Until(() => report.DataSource.Count == 0);
                await JobHost.Close(report);
                return (menu.Select(x => x.Caption).ToArray(), all, filtered, report.DataSource.Count);
            });

            Assert.Contains("Filtry", menu);
            Assert.Contains("Drukuj", menu);
            Assert.Equal(new[] { "ALFA", "BETA", "GAMMA" }, all);
            Assert.Equal(new[] { "BETA" }, filtered);
            Assert.Equal(0, searched);
        }

        // A date range filter whose value the server gives as one date (no " - end") reads as the range of that day.
        [Fact]
        public void DateRangeFilterGivenOneDate_ReadsAsThatDay()
        {
            var type = new ReportFilterVM.ReportViewArgumentType(ReportFilterVM.ReportViewArgumentSource.Value, typeof(FenraNix.UI.DateTimeRange).FullName, false);
            var argument = new ReportFilterVM.ReportViewArgument(type, "Okres", "Okres", null, "2026-12-16", null);

            Assert.Equal(new FenraNix.UI.DateTimeRange(new DateTime(2026, 12, 16), new DateTime(2026, 12, 16)), argument.Value);
        }

        // On the Bluetooth printer (ESC/POS, without Polish letters) the report's title loses its diacritics, as its values do.
        [Fact]
        public void ReportPrintedOnTheBluetoothPrinter_TitlesItselfWithoutDiacritics()
        {
            var template = JobHost.Run(async () =>
            {
                var report = await OpenFirstReport();
                await JobHost.Close(report);
                return new TalteZa.Services.Printing.ReportPrintSource(report.Definition).GetPrintSourceProvider()(new TalteZa.Entities.Printer { LineLengthInChars = 32 }, null).Template;
            });

            Assert.Contains(">Klienci i zadluzenie<", template);
        }
    }
}
