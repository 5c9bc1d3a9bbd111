using System.Collections;
using System.Linq;
using ELMEVEX.UI;
using ELMEVEX.UI.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.ComponentModel;
using TalteZa.Modules.Reports;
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

        private static System.Collections.Generic.IEnumerable<Xamarin.Forms.Element> Shown() => Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack
            .Concat(new[] { Xamarin.Forms.Application.Current.MainPage }).SelectMany(x => XamFormsTestHost.Descendants(x));

        [Fact]
        public void ClientChosenInTheRecordFiltersLookup_IsShownByName_AndNarrowsTheReportToItsRows()
        {
            var (display, key, topics) = JobHost.Run(async () =>
            {
                var reports = new ReportsVM();
                reports.FocusedItem = ((IEnumerable)reports.Items).Cast<object>().ElementAt(1); // "Zdarzenia wg statusu"
                reports.Enter(reports);
                var report = await JobHost.Shown<ReportVM>();
                await JobHost.Until(() => report.DataSource.Count == 4); // the stored events

                Run(report, "ShowFilter");
                var filters = await JobHost.Shown<ReportFilterVM>();
                var lookup = await XamFormsTestHost.WaitFor(() => Shown().OfType<FenraNix.UI.XamForms.Controls.Editors.LookupEditCoreControl>().ElementAtOrDefault(1)); // Status, Klient
                ((Xamarin.Forms.IVisualElementController)lookup).SetValueFromRenderer(Xamarin.Forms.VisualElement.IsFocusedPropertyKey, true); // a tap in the field opens its list
                await JobHost.Shown<ReportSelectVM>();
                var list = await XamFormsTestHost.WaitFor(() => Shown().OfType<Xamarin.Forms.ListView>().FirstOrDefault(x => x.ItemsSource?.Cast<object>().Count() == 3));
                var alfa = ((Xamarin.Forms.ITemplatedItemsView<Xamarin.Forms.Cell>)list).TemplatedItems[0]; // a tap on Alfa's row: its Enter closes the list as Ok
                list.NotifyRowTapped(0, alfa);
                var row = ((Xamarin.Forms.ViewCell)alfa).View;
                row.GestureRecognizers.OfType<Xamarin.Forms.TapGestureRecognizer>().ToList().ForEach(x => x.SendTapped(row));
                var touch = list.GetType().GetInterfaces().First(x => x.Name == "IControlWithTouchGestures"); // the list's own touch handling
                if (touch.GetMethod("GetTranslationElement").Invoke(list, new object[] { row }) != null)
                    touch.GetMethod("OnTap").Invoke(list, new object[] { row });
                var client = filters.Arguments.Single(x => x.DisplayName == "Klient");
                await JobHost.Until(() => client.Value != null); // the lookup takes the chosen row's keys
                await JobHost.Close(filters);
                await JobHost.Until(() => report.DataSource.Count == 3); // Alfa's: the meeting and two e-mails
                var topics = (string)report.DataSource[0, "Temat"];
                await JobHost.Close(report);
                return (lookup.Text, client.Value, topics);
            });

            Assert.Equal("Alfa Handel S.A.", display);
            Assert.Equal(1, key); // the one key of a filter of no collection
            Assert.Equal("Spotkanie handlowe", topics);
        }
    }
}
