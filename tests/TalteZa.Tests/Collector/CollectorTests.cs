using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Hosting;
using Allaren.UI.ViewModels;
using FenraNix.UI;
using Plugin.SimpleAudioPlayer;
using TalteZa.Modules.ViewProcedures;
using TalteZa.Tests.Android;
using TalteZa.Tests.Api;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Collector
{
    // The collector as a warehouse employee runs it: the server gives her the Collector work mode, so the app starts on the
    // Kolektor with the server's views; she picks the article view and scans (the device's scanner types the code in):
    // an unknown code shows the server's error with the warning sound, an article's EAN the article's rows with the ok
    // sound, and so does a code read with the camera; the back button leads back to the view list.
    [Collection(nameof(XamFormsTestHost))]
    public class CollectorTests : IClassFixture<ApiServerFixture>
    {
        private static readonly FieldInfo s_ui = typeof(ViewProcedureVM).GetField("m_uiModel", BindingFlags.Instance | BindingFlags.NonPublic);
        private readonly ApiServerFixture m_api;

        public CollectorTests(ApiServerFixture api)
        {
            m_api = api;
        }

        [Fact]
        public void ScannedCode_ShowsTheViewsResultWithTheOkSound_AnUnknownOneTheErrorWithTheWarningSound_CameraToo_BackLeadsToTheViewList()
        {
            using (new AppProcess())
            {
                AppProcess.StartOnline(m_api, "Magazyn", "anna", "haslo2");

                var collector = AppProcess.Until(() => TalteZa.VendoAppPlatform.Current?.ActiveViewModel as ViewProcedureVM); // the start page of the Collector mode
                var menu = AppProcess.Until(() => s_ui.GetValue(collector) as ViewProcedureUI);
                Assert.Equal("Kolektor", collector.ToString());
                Host.MainThread.Invoke(() =>
                {
                    var list = menu.Data.Lists.Single();
                    menu.Data.Values[list.Key] = list.Value.First(x => x.Wartosci[1] == "Sprawdź towar").Wartosci[0]; // the row tapped
                    menu.Buttons[list.Key].Command.Execute();
                });
                var view = AppProcess.Until(() => s_ui.GetValue(collector) is ViewProcedureUI ui && ui != menu ? ui : null);
                Assert.Equal("Sprawdź towar", collector.ToString());

                Host.Scan("1234567890");
                Assert.Equal("ViewMessagesVM", AppProcess.WaitForWindow("ViewMessagesVM"));
                var message = Host.MainThread.Invoke(() => UIAppContext.Current.WindowManager.Windows.Last(x => !x.IsClosed).ViewContext.Model);
                Assert.Equal("Błąd: \r\nNie znaleziono towaru o kodzie 1234567890", message.GetType().GetProperty("Message").GetValue(message));
                Assert.Equal(Sound("warning"), LastSound());
                Host.MainThread.Invoke(Host.Back); // closes the message
                AppProcess.Until(() => UIAppContext.Current.WindowManager.Windows.Any(x => !x.IsClosed && x.ViewContext?.Model == message) ? null : message);

                Host.Scan("5900000000011");
                var rows = AppProcess.Until(() => view.Data.Lists.Single().Value.Count > 0 ? view.Data.Lists.Single().Value.Select(x => string.Join(": ", x.Wartosci)).ToArray() : null);
                Assert.Equal(new[] { "Kod: WODA05", "Nazwa: Woda mineralna 0,5 l", "EAN: 5900000000011" }, rows);
                Assert.Equal(Sound("ok"), LastSound());
                Thread.Sleep(2500); // the scanner's popup (AndroidCodeListenerService) shows the code read for its 2 s interval on a thread of its own: let it end

                // "Skanuj kod kreskowy" on a phone without a scanner: the camera's page reads the code from a frame
                Host.MainThread.Invoke(() => view.Commands.Single(x => x.CommandName == "ScanCommand").Command.Execute());
                var camera = AppProcess.Until(() => (Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as Xamarin.Forms.NavigationPage)?.CurrentPage as ZXing.Net.Mobile.Forms.ZXingScannerPage);
                var code = new ZXing.BarcodeWriterGeneric { Format = ZXing.BarcodeFormat.CODE_128, Options = new ZXing.Common.EncodingOptions { Width = 400, Height = 100, Margin = 20 } }.Encode("5900000000028");
                var frame = new byte[code.Width * code.Height];
                for (var y = 0; y < code.Height; y++)
                    for (var x = 0; x < code.Width; x++)
                        frame[y * code.Width + x] = code[x, y] ? (byte)0 : (byte)255;
                Host.MainThread.Invoke(() => camera.ProcessFrame(frame, code.Width, code.Height));
                AppProcess.Until(() => view.Data.Lists.Single().Value.FirstOrDefault()?.Wartosci[1] == "SOK1" ? view : null);

                Host.MainThread.Invoke(Host.Back); // the view's way back (view://cancel): the server's view list again
                AppProcess.Until(() => s_ui.GetValue(collector) is ViewProcedureUI ui && ui != view ? ui : null);
                Assert.Equal("Kolektor", collector.ToString());
            }
        }

        // A code typed in the view's "Wpisz kod" dialog reaches the server whole, an "&" in it too: the error names all of it.
        [Fact]
        public void CodeTypedWithAnAmpersand_ReachesTheServerWhole()
        {
            using (new AppProcess())
            {
                AppProcess.StartOnline(m_api, "Magazyn", "anna", "haslo2");
                var collector = AppProcess.Until(() => TalteZa.VendoAppPlatform.Current?.ActiveViewModel as ViewProcedureVM);
                var menu = AppProcess.Until(() => s_ui.GetValue(collector) as ViewProcedureUI);
                Host.MainThread.Invoke(() =>
                {
                    var list = menu.Data.Lists.Single();
                    menu.Data.Values[list.Key] = list.Value.First(x => x.Wartosci[1] == "Sprawdź towar").Wartosci[0];
                    menu.Buttons[list.Key].Command.Execute();
                });
                var view = AppProcess.Until(() => s_ui.GetValue(collector) is ViewProcedureUI ui && ui != menu ? ui : null);

                Host.MainThread.Invoke(() => view.Commands.Single(x => x.CommandName == "ScanKeyboardCommand").Command.Execute());
                AppProcess.WaitForWindow("ViewProcedureScanVM");
                Host.MainThread.Invoke(() =>
                {
                    var dialog = UIAppContext.Current.WindowManager.Windows.Last(x => !x.IsClosed).ViewContext.Model;
                    dialog.GetType().GetProperty("Code").SetValue(dialog, "AB&12");
                    _ = UIManager.ExecuteAsync(dialog, UICommand.Link("Ok"));
                });
                Assert.Equal("ViewMessagesVM", AppProcess.WaitForWindow("ViewMessagesVM"));
                var message = Host.MainThread.Invoke(() => UIAppContext.Current.WindowManager.Windows.Last(x => !x.IsClosed).ViewContext.Model);
                Assert.Equal("Błąd: \r\nNie znaleziono towaru o kodzie AB&12", message.GetType().GetProperty("Message").GetValue(message));
            }
        }

        // Her window list offers the Chat too (only a warehouseman's hides it): the app started her chat, and the Chat window opens.
        [Fact]
        public void CollectorUser_OpensTheChatFromHerWindowList()
        {
            using (new AppProcess())
            {
                AppProcess.StartOnline(m_api, "Magazyn", "anna", "haslo2");
                AppProcess.Until(() => TalteZa.VendoAppPlatform.Current?.ActiveViewModel as ViewProcedureVM); // the start page of the Collector mode
                AppProcess.Until(() => TalteZa.AppContext.Chat?.SubscriberId == 2 ? TalteZa.AppContext.Chat : null); // her chat (VendoXamApp.InitializeChat)

                Host.MainThread.Invoke(() =>
                {
                    var app = (TalteZa.XamForms.VendoXamApp)Xamarin.Forms.Application.Current;
                    app.Navigate(app.WindowsProvider.GetIdentities().Single(x => x.Definition is TalteZa.Modules.Chat.ChatWindow));
                });
                AppProcess.Until(() => TalteZa.VendoAppPlatform.Current.ActiveViewModel as TalteZa.Modules.Chat.ViewModels.ChatVM);
            }
        }

        private static byte[] Sound(string name)
        {
            using var stream = typeof(ViewProcedureVM).Assembly.GetManifestResourceStream($"Allaren.Resources.Sounds.{name}.mp3");
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            return copy.ToArray();
        }

        private static byte[] LastSound() => ((SimpleAudioPlayerImplementation)CrossSimpleAudioPlayer.Current).LoadedData;
    }
}
