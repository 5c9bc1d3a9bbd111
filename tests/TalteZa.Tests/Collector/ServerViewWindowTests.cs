using System.Collections.Generic;
using System.Linq;
using Android.Hosting;
using Allaren.UI.ViewModels;
using TalteZa.Tests.Android;
using TalteZa.Tests.Api;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Collector
{
    // A server view opened as a window of its own (a list's server view command: UIManager.ShowView): the view the server
    // answers with, and after a scan the document's rows, are shown in the window's page, each value as the server sent it
    // (the view's text columns: an amount is not read as a date).
    [Collection(nameof(XamFormsTestHost))]
    public class ServerViewWindowTests : IClassFixture<ApiServerFixture>
    {
        private readonly ApiServerFixture m_api;

        public ServerViewWindowTests(ApiServerFixture api)
        {
            m_api = api;
        }

        [Fact]
        public void ServerViewInAWindow_ShowsTheServersViewAndTheScannedDocument()
        {
            using (new AppProcess())
            {
                AppProcess.StartOnline(m_api, "Okno", ApiServerFixture.UserLogin, ApiServerFixture.UserPassword);
                AppProcess.Until(() => TalteZa.VendoAppPlatform.Current?.ActiveViewModel);

                Host.MainThread.Invoke(() => FenraNix.UI.UIManager.ShowView(new ViewProcedureVM("mVendo/Dokument")));
                AppProcess.Until(() => Shown().Contains("Zeskanuj numer dokumentu") ? "" : null);

                Host.Scan("FV/1/2026");
                var shown = AppProcess.Until(() => Shown() is var texts && texts.Contains("rows: 3") ? texts : null); // Numer, Netto, Brutto
                Assert.Equal(new[] { "Numer", "FV/1/2026", "Netto", "1016.50", "Brutto", "1250.30" }, shown.SkipWhile(x => x != "rows: 3").Skip(1));
            }
        }

        // The labels, lists' row counts and rows' texts of the page the window shows (the top modal page's current page).
        private static List<string> Shown()
        {
            var root = Application.Current?.MainPage;
            var top = root?.Navigation.ModalStack.LastOrDefault() ?? root;
            var texts = new List<string>();
            Collect((top as NavigationPage)?.CurrentPage ?? top, texts);
            return texts;
        }

        private static void Collect(Element element, List<string> texts)
        {
            if (element is Label { Text: { } label })
                texts.Add(label);
            if (element is Entry { Text: { } entry })
                texts.Add(entry);
            if (element is ListView { ItemsSource: { } rows } list)
            {
                texts.Add("rows: " + rows.Cast<object>().Count());
                foreach (var cell in ((ITemplatedItemsView<Cell>)list).TemplatedItems.OfType<ViewCell>())
                    Collect(cell.View, texts);
            }
            foreach (var child in ((IElementController)element)?.LogicalChildren ?? Enumerable.Empty<Element>())
                Collect(child, texts);
        }
    }
}
