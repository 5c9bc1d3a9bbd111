using System.Linq;
using Android.Hosting;
using ELMEVEX.UI.XamForms.App;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Android
{
    // The windows of the app's menu on the example profile, opened as the menu opens them (XamApplication.Navigate): a
    // page is titled with its model's own text (Clients, a view context's model) or, where the model has none (the
    // scheduler, an Allaren page without a shortcut's caption), with its window's caption.
    [Collection(nameof(XamFormsTestHost))]
    public class MenuWindowTitleTests
    {
        [Fact]
        public void MenuWindows_AreTitledWithTheirModelsTextOrTheirCaption()
        {
            using (new AppProcess())
            {
                AppProcess.Start("1");
                AppProcess.WaitForWindow("EventsPageVM");
                var titles = Host.MainThread.Invoke(() =>
                {
                    var app = (XamApplication)Xamarin.Forms.Application.Current;
                    return new[] { "Clients", "Terminarz" }.Select(caption =>
                    {
                        app.Navigate(app.WindowsProvider.GetIdentities().First(x => x.Definition.Caption == caption));
                        return ((NavigationPage)((MasterDetailPage)app.MainPage).Detail).CurrentPage.Title;
                    }).ToArray();
                });

                Assert.Equal(new[] { "Clients", "Terminarz" }, titles);
            }
        }
    }
}
