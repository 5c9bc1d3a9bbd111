/*
 * Shows a PersonVM through UIManager on the shared UI-thread host, waits until the Forms page and
 * its text editor exist, and checks the editor's value, the label, two-way editing, the command
 * button and message alerts. Show replaces Application.Current with a new Application on each
 * call, so every test starts from a fresh main page. The colour test needs no page and only runs
 * the type converter on the UI thread.
 */
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.XamForms.Controls.Common;
using Xamarin.Forms;
using Xunit;
using TextEditControl = ELMEVEX.UI.XamForms.Controls.Editors.TextEditControl;

namespace TalteZa.Tests.XamForms
{
    /// <summary>
    /// A FenraNix view model shown through UIManager on the Forms platform: its page, its controls and their bindings,
    /// its commands, and the platform's messages and confirmations.
    /// </summary>
    [Collection(nameof(XamFormsTestHost))]
    public class XamFormsPlatformTests
    {
        /// <summary>
        /// Raising PropertyChanged from the FirstName setter lets a bound editor see model changes.
        /// </summary>
        public class PersonVM : INotifyPropertyChanged
        {
            private string _firstName;

            public event PropertyChangedEventHandler PropertyChanged;

            [UIString, UILayout(10), DisplayName("First name")]
            public string FirstName
            {
                get => _firstName;
                set { _firstName = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FirstName))); }
            }

            [UICommand, DisplayName("Greet")]
            public void Greet() => Greeted++;
            public int Greeted { get; private set; }
        }

        /// <summary>
        /// The ShowWindowAsync task is discarded; the page and editor are polled for instead, the
        /// editor separately because it can appear after the page.
        /// </summary>
        private static (Page Page, TextEditControl Edit) Show(PersonVM model)
        {
            return XamFormsTestHost.Current.Run(async () =>
            {
                _ = new Application();
                _ = UIManager.ShowWindowAsync(model);
                var page = await XamFormsTestHost.WaitFor(() => (Application.Current.MainPage as NavigationPage)?.CurrentPage);
                var edit = await XamFormsTestHost.WaitFor(() => XamFormsTestHost.Descendants(page).OfType<TextEditControl>().FirstOrDefault());
                return (page, edit);
            });
        }

        [Fact]
        public void ViewModelShownThroughUIManager_BecomesFormsPageWhoseControlsCarryItsValues()
        {
            var (page, edit) = Show(new PersonVM { FirstName = "Anna" });

            Assert.Equal("Anna", edit.Text);
            // The DisplayName text is expected inside a Label somewhere under the page.
            Assert.Contains(XamFormsTestHost.Descendants(page).OfType<Label>(), x => x.Text?.Contains("First name") == true);
        }

        // A colour by a name the theme does not know draws as the default colour (the cash page's rows name one); a known name resolves.
        [Fact]
        public void NamedColour_ResolvesThroughTheTheme_AndAnUnknownNameIsTheDefault()
        {
            // Run accepts only Func<Task<T>>, so the synchronous conversions are wrapped with
            // Task.FromResult.
            var (unknown, known) = XamFormsTestHost.Current.Run(() => Task.FromResult((
                FenraNix.UI.XamForms.XamFormsTypesConverter.ToColor(new ELMEVEX.UI.StyleColor("NoSuchColour")),
                FenraNix.UI.XamForms.XamFormsTypesConverter.ToColor(FenraNix.UI.Styles.UIStyleManager.AccentColor))));

            Assert.Equal(Color.Default, unknown);
            Assert.NotEqual(Color.Default, known);
        }

        [Fact]
        public void EditingAControl_ChangesTheModel()
        {
            var model = new PersonVM { FirstName = "Anna" };
            var (_, edit) = Show(model);

            XamFormsTestHost.Current.Run(async () =>
            {
                // Setting Text on the UI thread reaches the model only through the binding, so the
                // model is polled until it reads "Eva".
                edit.Text = "Eva";
                await XamFormsTestHost.WaitFor(() => model.FirstName == "Eva" ? model : null);
            });

            Assert.Equal("Eva", model.FirstName);
        }

        [Fact]
        public void CommandButton_RunsTheModelsCommand()
        {
            var model = new PersonVM();
            var (page, _) = Show(model);

            XamFormsTestHost.Current.Run(async () =>
            {
                var button = await XamFormsTestHost.WaitFor(() => XamFormsTestHost.Descendants(page).OfType<ImageButtonControl>().FirstOrDefault(x => x.Caption == "Greet"));
                ((IButtonController)button).SendClicked();
                // The click's handling is polled for until Greet has run once.
                await XamFormsTestHost.WaitFor(() => model.Greeted == 1 ? model : null);
            });

            Assert.Equal(1, model.Greeted);
        }

        [Fact]
        public void MessageAndConfirmation_ShowAsAlertsOfTheCurrentPage()
        {
            var model = new PersonVM();
            Show(model);

            var alerts = XamFormsTestHost.Current.Run(async () =>
            {
                // Subscribes before anything is shown, answering true to each alert; the returned
                // list fills as alerts arrive.
                var alerts = XamFormsTestHost.AnswerAlerts(Application.Current.MainPage, true);
                await UIManager.ShowMessageAsync(model, UIMessageType.Warning, "Saved", "Orders");
                await UIManager.ShowConfirmationAsync("Delete?");
                return alerts;
            });

            // The message's caption becomes the alert title; the confirmation has none, hence ":
            // Delete?".
            Assert.Equal(new[] { "Orders: Saved", ": Delete?" }, alerts.Select(x => x.Title + ": " + x.Message));
        }
    }
}
