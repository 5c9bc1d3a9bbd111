using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using System.Threading;
using Allaren.Logic;
using Android.Content;
using Android.Hosting;
using FenraNix.UI;
using TalteZa.Android.Activities;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Printing;
using TalteZa.Tests.Android;
using TalteZa.Tests.Api;
using TalteZa.Tests.XamForms;
using TalteZa.UI.ViewModels;
using Xunit;

namespace TalteZa.Tests.Printing
{
    // Print from a record's card in the app's own process (AppProcess). On an online profile PrintingManager asks the server for
    // the record's print (MediaWydruki/Eksport): "Pobierz PDF" opens it in a viewer, "Pobierz PDF i wyślij mailem" reads the
    // buyer's e-mail addresses and hands the PDF to the platform's e-mail service (another app's intent with the subject, the
    // addresses and the PDF as its stream). Offline (example profile) MobilePrintingManager binds the record's mobile template
    // and the printer's kind chooses the output: ESC/POS bytes to a Bluetooth printer (the stand-in's $HOME/printers file) or
    // the HTML preview for a preview printer.
    [Collection(nameof(XamFormsTestHost))]
    public class PrintOutputTests : IClassFixture<ApiServerFixture>
    {
        private readonly ApiServerFixture m_api;

        public PrintOutputTests(ApiServerFixture api) => m_api = api;

        private static object ActiveViewModel() => (Xamarin.Forms.Application.Current as TalteZa.XamForms.VendoXamApp)?.ActiveViewModel;

        private static object Window() => Host.MainThread.Invoke(() =>
        {
            var window = UIAppContext.Current?.WindowManager.Windows.LastOrDefault(x => !x.IsClosed);
            var model = window?.ViewContext?.Model ?? window?.Model;
            return model is UIModelContext context ? context.Model : model;
        });

        // The invoice's card on the online profile, Print, the mode picked in the list: the intent of another app it starts.
        private ActivityRequest PrintInvoice(PrintMode mode, string action)
        {
            using (new AppProcess())
            {
                Host.MainThread.Invoke(() => Host.Launch(new Intent(global::Android.App.Application.Context, typeof(SplashActivity))));
                AppProcess.Until(() => ActiveViewModel() as global::Allaren.Modules.Profiles.ProfilesVM); // the profile list
                ActivityRequest started = null;
                Action<ActivityRequest> onStart = x => started = x.Intent.Action == action ? x : started;
                Host.StartRequested += onStart;
                try
                {
                    Host.MainThread.Invoke(() =>
                    {
                        var profile = new Profile
                        {
                            DisplayName = "Online", IsOnline = true, Url = m_api.Url, Port = m_api.Port,
                            ApiUserName = ApiServerFixture.ApiLogin, ApiUserPassword = ApiServerFixture.ApiPassword,
                            AllarenUserName = ApiServerFixture.UserLogin, AllarenUserPassword = ApiServerFixture.UserPassword,
                        };
                        ProfileManager.Instance.ShowLoginWindow(profile, () => VendoAppPlatform.Current.NavigateToStartupPage()); // as a tap on the profile
                    });
                    AppProcess.Until(() => ActiveViewModel() is global::Allaren.Modules.Profiles.ProfilesVM ? null : ActiveViewModel()); // the app's main page
                    Host.MainThread.Invoke(() => CardManager.ShowCard<TalteZa.Entities.Document>(1));
                    var card = AppProcess.Until(() => Window() as DocumentVM);
                    Host.MainThread.Invoke(() => new DocumentController().Print(card));
                    var modes = AppProcess.Until(() => Window() as EnumDictionaryVM);
                    Host.MainThread.Invoke(() =>
                    {
                        modes.FocusedItem = ((System.Collections.IEnumerable)modes.Items).Cast<global::Allaren.UI.ViewModels.DisplayVM>().Single(x => Equals(x.Key, mode));
                        _ = UIManager.ExecuteAsync(modes, UICommand.RequestOk());
                    });
                    return AppProcess.Until(() => started);
                }
                finally
                {
                    Host.StartRequested -= onStart;
                }
            }
        }

        private static string Text(object fileUri) => System.IO.File.ReadAllText(new Uri(fileUri.ToString()).LocalPath);

        [Fact]
        public void PdfWithEmail_OfTheInvoice_ReachesTheMailIntentWithTheBuyersAddressAndThePdf()
        {
            var mail = PrintInvoice(PrintMode.PdfWithEmail, Intent.ActionSendMultiple).Intent;

            Assert.Equal("FV/1/2026", mail.GetStringExtra(Intent.ExtraSubject));
            Assert.Equal(new[] { "biuro@alfa.example.com" }, (string[])mail.ExtraValues.GetValueOrDefault(Intent.ExtraEmail));
            var pdf = ((System.Collections.IEnumerable)mail.ExtraValues[Intent.ExtraStream]).Cast<object>().Single();
            Assert.StartsWith("%PDF", Text(pdf));
        }

        // "Pobierz PDF": the server's PDF is saved and opened in the device's viewer (the platform's IMediaService).
        [Fact]
        public void Pdf_OfTheInvoice_OpensThePdfInAViewer()
        {
            var view = PrintInvoice(PrintMode.Pdf, Intent.ActionView).Intent;

            Assert.Equal("application/pdf", view.Type);
            Assert.EndsWith("FV12026.pdf", view.Data.ToString());
            Assert.StartsWith("%PDF", Text(view.Data));
            Assert.Contains("(NumerPelny: FV/1/2026)", Text(view.Data)); // the invoice's own print
        }

        // The card's Print, the printer chosen in the print settings (as the printers lookup sets it), Ok.
        private static void PrintWith(Printer printer, Action print)
        {
            Host.MainThread.Invoke(() =>
            {
                global::Allaren.Data.CentralUnitOfWork.PrinterRepository.Upsert(printer);
                print();
            });
            var settings = AppProcess.Until(() => Window() as MobilePrintSettingsVM);
            Host.MainThread.Invoke(() =>
            {
                settings.PrinterId = printer.Id;
                _ = UIManager.ExecuteAsync(settings, UICommand.RequestOk());
            });
        }

        [Fact]
        public void CashWithdrawal_PrintedToTheBluetoothPrinter_ReachesItAsEscPos()
        {
            using (new AppProcess())
            {
                AppProcess.Start("1", "talteza://crm/events/show?id=3"); // the example profile, on the event's card
                AppProcess.Until(() => Window() as EventVM);
                Host.MainThread.Invoke(() => CardManager.ShowCard<CashRegister>(2)); // KW/1/2024
                var card = AppProcess.Until(() => Window() as CashRegisterVM);
                var printer = new Printer
                {
                    Id = 1, Name = "Printer stand-in", Address = "00:11:22:33:44:55", LineLengthInChars = 32,
                    EInterface = PrinterInterface.Bluetooth, EProtocol = PrinterCommunicationProtocol.EscPos,
                };
                PrintWith(printer, () => new CashRegisterController().Print(card));

                var file = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "printers", "00-11-22-33-44-55.bin");
                var printed = Encoding.ASCII.GetString(AppProcess.Until(() => File.Exists(file) ? File.ReadAllBytes(file) : null));
                Assert.StartsWith("\u001B@", printed); // ESC @: the printer is reset first
                Assert.Contains("KW/1/2024", printed);
                Assert.Contains("Kwota: 50.00", printed);
            }
        }

        // The invoice's template (ProfileDb_Example_10.sql) prints the invoice's own number, buyer, positions and totals.
        [Fact]
        public void Invoice_PrintedToTheBluetoothPrinter_HoldsItsNumberBuyerPositionsAndTotals()
        {
            using (new AppProcess())
            {
                AppProcess.Start("1", "talteza://crm/events/show?id=3"); // the example profile, on the event's card
                AppProcess.Until(() => Window() as EventVM);
                Host.MainThread.Invoke(() => CardManager.ShowCard<TalteZa.Entities.Document>(1)); // FV/1/MOB/2024
                var card = AppProcess.Until(() => Window() as DocumentVM);
                var printer = new Printer
                {
                    Id = 1, Name = "Printer stand-in", Address = "00:11:22:33:44:55", LineLengthInChars = 32,
                    EInterface = PrinterInterface.Bluetooth, EProtocol = PrinterCommunicationProtocol.EscPos,
                };
                PrintWith(printer, () => new DocumentController().Print(card));

                var file = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "printers", "00-11-22-33-44-55.bin");
                var printed = Encoding.ASCII.GetString(AppProcess.Until(() => File.Exists(file) ? File.ReadAllBytes(file) : null));
                Assert.Contains("FAKTURA FV/1/MOB/2024", printed);
                Assert.Contains("Nabywca: Hurtownia Alfa Sp. z o.o.", printed);
                Assert.Contains("1. Sok jablkowy 1 l", printed);
                Assert.Contains("60 x 4.00 = 240.00", printed);
                Assert.Contains("2. Woda mineralna 0,5 l", printed);
                Assert.Contains("Netto: 300.00", printed);
                Assert.Contains("VAT: 25.80", printed);
                Assert.Contains("Brutto: 325.80", printed);
            }
        }

        // A template that fails halfway (a table without rows) shows its error and sends nothing; the next print goes out alone.
        [Fact]
        public void Template_FailingHalfway_SendsNothingToThePrinter()
        {
            using (new AppProcess())
            {
                AppProcess.Start("1", "talteza://crm/events/show?id=3"); // the example profile, on the event's card
                AppProcess.Until(() => Window() as EventVM);
                var printer = new Printer
                {
                    Id = 1, Name = "Printer stand-in", Address = "00:11:22:33:44:55", LineLengthInChars = 32,
                    EInterface = PrinterInterface.Bluetooth, EProtocol = PrinterCommunicationProtocol.EscPos,
                };
                PrintWith(printer, () => MobilePrintingManager.Print("<document><text-line>Pierwszy</text-line><table/></document>"));
                Assert.Equal("ExceptionBoxViewModel", AppProcess.WaitForWindow("ExceptionBoxViewModel")); // the error
                PrintWith(printer, () => MobilePrintingManager.Print("<document><text-line>Drugi</text-line></document>"));

                var file = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "printers", "00-11-22-33-44-55.bin");
                var printed = AppProcess.Until(() => File.Exists(file) && File.ReadAllText(file).Contains("Drugi") ? File.ReadAllText(file) : null);
                Assert.DoesNotContain("Pierwszy", printed);
            }
        }

        [Fact]
        public void Event_PrintedToAPreviewPrinter_ShowsTheHtmlPreview()
        {
            using (new AppProcess())
            {
                AppProcess.Start("1", "talteza://crm/events/show?id=3"); // the example profile, on the event's card
                var card = AppProcess.Until(() => Window() as EventVM);
                PrintWith(new Printer { Id = 2, Name = "Podgląd", EInterface = PrinterInterface.Preview }, () => new EventController().Print(card));

                var preview = AppProcess.Until(() => Window() as PrintPreviewVM);
                Assert.Contains("<div style='font-weight:bold'>", preview.Html);
                Assert.Contains("Zdarzenie ZD/3/2024", preview.Html);
                Assert.Contains("Inwentaryzacja ekspozycji", preview.Html);
            }
        }
    }
}
