/*
 * Tests the Forms application shell: each test builds a HomeApplication over the windows exported
 * from this test assembly, opens the startup window, then navigates on the shared UI thread and
 * reads the detail NavigationPage's stack or its visual tree. Navigation is checked through a step
 * log of the active view model and the stack depth. The section, list and row tests walk the
 * page's logical children, polling with WaitFor because the view is built after Navigate returns.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using ELMEVEX.App.Windows;
using ELMEVEX.ComponentModel.Composition;
using ELMEVEX.UI.XamForms.App;
using FenraNix.UI.Annotations;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.XamForms
{
    [Collection(nameof(XamFormsTestHost))]
    public class XamApplicationTests
    {
        public class HomeVM
        {
            [UIString, DisplayName("Welcome")]
            public string Welcome { get; set; } = "Hello";
            public override string ToString() => "Home";
        }

        public class DetailVM
        {
            [UIString]
            public string Note { get; set; } = "Detail";
            public override string ToString() => "Detail";
        }

        /// <summary>
        /// Exported through the System.ComponentModel.Composition attribute, while OrdersWindow
        /// uses the System.Composition one; the navigation test finds both through WindowsProvider,
        /// so it passes only if the manager reads both attribute kinds.
        /// </summary>
        [Export(typeof(IAppWindowDefinition))]
        public class HomeWindow : IAppWindowDefinition
        {
            public string Caption => "Home";
            public object Image => null;
            public float Order => 1;
            public object CreateContent(IAppWindowContainer container) => new HomeVM();
        }

        [System.Composition.Export(typeof(IAppWindowDefinition))]
        public class OrdersWindow : IAppWindowDefinition
        {
            public string Caption => "Orders";
            public object Image => null;
            public float Order => 2;
            public object CreateContent(IAppWindowContainer container) => new DetailVM();
        }

        // The app picks its own startup window (VendoXamApp does); here it is HomeWindow, whatever else the assembly exports.
        private class HomeApplication : XamApplication
        {
            public HomeApplication(ExportComponentManager exports) : base(exports) { }
            /// <summary>
            /// Single throws unless exactly one exported identity has a HomeWindow definition.
            /// </summary>
            protected override AppWindowIdentity GetStartAppPageDefinition() => WindowsProvider.GetIdentities().Single(x => x.Definition is HomeWindow);
        }

        /// <summary>
        /// Casts assume the main page is a MasterDetailPage whose detail is a NavigationPage; any
        /// other shape throws InvalidCastException.
        /// </summary>
        private static NavigationPage Detail(Application app) => (NavigationPage)((MasterDetailPage)app.MainPage).Detail;

        [Fact]
        public void XamApplication_NavigatesToWindowAndBackAndToStartupPage()
        {
            var steps = XamFormsTestHost.Current.Run(async () =>
            {
                var app = new HomeApplication(new ExportComponentManager(typeof(XamApplicationTests).Assembly));
                var log = new System.Collections.Generic.List<string>();
                // Records the active view model's type name and the detail stack depth, e.g.
                // "DetailVM/2"; with no active view model the entry starts with "/".
                void Step() => log.Add(app.ActiveViewModel?.GetType().Name + "/" + Detail(app).Navigation.NavigationStack.Count);

                app.NavigateToStartupPage();
                Step();
                app.Navigate(new DetailVM());
                Step();
                app.GoBack();
                // The pop after GoBack finishes later, so the stack depth is polled; app is
                // returned only because WaitFor needs a non-null reference as its signal.
                await XamFormsTestHost.WaitFor(() => Detail(app).Navigation.NavigationStack.Count == 1 ? app : null);
                Step();
                // Navigating to a window identity, not a view model, is expected to leave a
                // one-page stack ("DetailVM/1"), unlike Navigate(new DetailVM()) which gives
                // "DetailVM/2".
                app.Navigate(app.WindowsProvider.GetIdentities().Single(x => x.Definition is OrdersWindow));
                Step();
                app.Close(app.ActiveViewModel);
                Step();
                return log;
            });

            // Expected trace: startup home, a pushed detail, back to home, Orders' DetailVM at
            // depth 1, and home again after closing it.
            Assert.Equal(new[] { "HomeVM/1", "DetailVM/2", "HomeVM/1", "DetailVM/1", "HomeVM/1" }, steps);
        }

        public class SectionPageVM
        {
            [UILayout]
            public DetailVM Detail { get; } = new DetailVM();
            public override string ToString() => "Section";
        }

        // A window whose view is one section (ClientsPageVM's [UILayout] list): the section's visibility is taken before
        // the window's container holds the view.
        [Fact]
        public void XamApplication_OpensAWindowWhoseViewIsOneSection()
        {
            var page = XamFormsTestHost.Current.Run(async () =>
            {
                var app = new HomeApplication(new ExportComponentManager(typeof(XamApplicationTests).Assembly));
                app.NavigateToStartupPage();
                app.Navigate(new SectionPageVM());
                // Yields the element and then all its logical descendants depth-first.
                static System.Collections.Generic.IEnumerable<Element> Tree(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Tree));
                // The only Entry is expected to be DetailVM.Note's editor, so "Detail" shows the
                // nested section was rendered as the window's view.
                return await XamFormsTestHost.WaitFor(() => Tree(Detail(app).CurrentPage).OfType<Entry>().FirstOrDefault()?.Text);
            });

            Assert.Equal("Detail", page);
        }

        public class NamesVM : global::Allaren.UI.ViewModels.ListVM
        {
            /// <summary>
            /// autoLoad is false so the base does not load items itself; the two strings are set
            /// directly as the rows.
            /// </summary>
            public NamesVM() : base(autoLoad: false) => Items = new[] { "Alfa", "Beta" };
            public override string ToString() => "Names";
        }

        // A list window (ClientsVM, the home's events tabs) shows its items as rows.
        [Fact]
        public void XamApplication_ShowsAListsItems()
        {
            var rows = XamFormsTestHost.Current.Run(async () =>
            {
                var app = new HomeApplication(new ExportComponentManager(typeof(XamApplicationTests).Assembly));
                app.NavigateToStartupPage();
                app.Navigate(new NamesVM());
                static System.Collections.Generic.IEnumerable<Element> Tree(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Tree));
                return await XamFormsTestHost.WaitFor(() => Tree(Detail(app).CurrentPage).OfType<ListView>().FirstOrDefault()?.ItemsSource?.Cast<object>().ToList());
            });

            Assert.Equal(new object[] { "Alfa", "Beta" }, rows);
        }

        // A long tap chooses a row and focuses it; a tap on the chosen row unchooses it, and the focus leaves it.
        [Fact]
        public void XamApplication_ListRowChosenThenUnchosen_LeavesNoFocusOnIt()
        {
            var focused = XamFormsTestHost.Current.Run(async () =>
            {
                var app = new HomeApplication(new ExportComponentManager(typeof(XamApplicationTests).Assembly));
                app.NavigateToStartupPage();
                app.Navigate(new NamesVM());
                static System.Collections.Generic.IEnumerable<Element> Tree(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Tree));
                // Waits for ItemsSource as well, since the rows and their cells exist only after
                // it is set.
                var list = await XamFormsTestHost.WaitFor(() => Tree(Detail(app).CurrentPage).OfType<ListView>().FirstOrDefault(x => x.ItemsSource != null));
                // Cell 0 is the "Alfa" row; its View is what the gesture handlers receive.
                var row = ((ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[0]).View;
                // The gesture interface is found by name through reflection; First throws if the
                // list does not implement it.
                var touch = list.GetType().GetInterfaces().First(i => i.Name == "IControlWithTouchGestures");
                touch.GetMethod("OnLongTap").Invoke(list, new object[] { row });
                // Read through dynamic and boxed to object so that the later null focus
                // concatenates as an empty string, giving "Alfa/".
                var chosen = (object)((dynamic)list).FocusedItem;
                touch.GetMethod("OnTap").Invoke(list, new object[] { row });
                return chosen + "/" + ((dynamic)list).FocusedItem;
            });

            Assert.Equal("Alfa/", focused);
        }
    }
}
