using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Allaren.Logic;
using Android.Content;
using Android.Hosting;
using FenraNix.UI;
using TalteZa.Android.Activities;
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
    // Print of a document on an online profile: PrintingManager asks the server for the document's print (MediaWydruki/Eksport);
    // "Pobierz PDF i wyślij mailem" reads the buyer's e-mail addresses and hands the PDF to the platform's e-mail service, whose
    // intent (another app's) carries the subject, the addresses and the PDF as its stream.
    [Collection(nameof(XamFormsTestHost))]
    public class PdfByEmailTests : IClassFixture<ApiServerFixture>
    {
        private readonly ApiServerFixture m_api;

        public PdfByEmailTests(ApiServerFixture api) => m_api = api;

        private static T WaitFor<T>(Func<T> value) where T : class
        {
            T result = null;
            for (var i = 0; i < 800 && result == null; i++)
            {
                Thread.Sleep(25);
                result = Host.MainThread.Invoke(() => { Host.RunPendingStarts(); return value(); });
            }
            return result ?? throw new TimeoutException(typeof(T).Name + " " + Window());
        }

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
                WaitFor(() => ActiveViewModel() as global::Allaren.Modules.Profiles.ProfilesVM); // the profile list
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
                    WaitFor(() => ActiveViewModel() is global::Allaren.Modules.Profiles.ProfilesVM ? null : ActiveViewModel()); // the app's main page
                    Host.MainThread.Invoke(() => CardManager.ShowCard<TalteZa.Entities.Document>(1));
                    var card = WaitFor(() => Window() as DocumentVM);
                    Host.MainThread.Invoke(() => new DocumentController().Print(card));
                    var modes = WaitFor(() => Window() as EnumDictionaryVM);
                    Host.MainThread.Invoke(() =>
                    {
                        modes.FocusedItem = ((System.Collections.IEnumerable)modes.Items).Cast<global::Allaren.UI.ViewModels.DisplayVM>().Single(x => Equals(x.Key, mode));
                        _ = UIManager.ExecuteAsync(modes, UICommand.RequestOk());
                    });
                    return WaitFor(() => started);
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
        }
    }
}
