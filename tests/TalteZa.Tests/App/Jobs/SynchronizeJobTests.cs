using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Allaren.Data;
using Allaren.Logic;
using ELMEVEX.Data.DB.SQLite;
using TalteZa.Data;
using TalteZa.Data.Integration;
using TalteZa.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Tests.Api;
using TalteZa.Tests.XamForms;
using Vendo.API.DTO.CRM;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // An online profile's complete synchronization, as the CompleteSynchronize command runs it (offline mode, then the
    // plan): the employee's events and the clients' people come down from the API stand-in, and the profile works on them
    // offline; a client changed offline goes up with the next synchronization (the Synchronize command's plan).
    [Collection(nameof(XamFormsTestHost))]
    public class SynchronizeJobTests : IDisposable, IClassFixture<ApiServerFixture>
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-sync-" + Guid.NewGuid().ToString("N"));
        private readonly ApiServerFixture m_api;

        public SynchronizeJobTests(ApiServerFixture api)
        {
            m_api = api;
            Directory.CreateDirectory(m_dir);
            TestAppPlatform.EnsureInitialized();
            // The app's process holds one app, whose menu follows the online mode; the apps that earlier tests started are
            // gone, so their handlers go too (they would rebuild a closed app's menu on this test's profile).
            typeof(TalteZa.AppContext).GetField(nameof(TalteZa.AppContext.OnlineModeChanged), BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            DbManager.LinkProviderFactory = id => new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, $"TalteZa{id}.sqlite")};Pooling=False");
            CentralDbManager.LinkProvider = new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, "Central.sqlite")};Pooling=False");
            CentralDbManager.InitializeDatabase();
            AppLogout.ClearCaches();
        }

        public void Dispose()
        {
            AppLogout.RunAndWait();
            TestFolders.Leave(m_dir);
        }

        [Fact]
        public void CompleteSynchronization_BringsTheServersData_AndTheNextOneUploadsAnOfflineChange()
        {
            LoginOnline();

            var status = Synchronize(complete: true);

            Assert.Equal(FenraNix.UI.Threading.ExecutionStatus.Success, status);
            Assert.False(UnitOfWork.Instance.IsOnline);
            Assert.Equal(new[] { "Spotkanie handlowe", "Telefon w sprawie dostawy" },
                UnitOfWork.Instance.EventRepository.GetEventList(null, null, null, null, null, null).Select(x => x.Subject).OrderBy(x => x));
            Assert.NotEmpty(UnitOfWork.Instance.ClientPersonRepository.GetClientPersonList(1, null));

            // Offline: the client's card saves a change (the user's change is marked for the upload).
            var client = UnitOfWork.Instance.ClientRepository.Get(1);
            client.Description = "Zmiana offline";
            client.SetUserChanged(true);
            UnitOfWork.Instance.ClientRepository.Upsert(client);

            Assert.Equal(FenraNix.UI.Threading.ExecutionStatus.Success, Synchronize(complete: false));
            Assert.Equal("Zmiana offline", m_api.Api.VendoUserContext.CRMKlienci.Lista(new KlientZapytanieDTO { KlienciID = new[] { 1 } }).Rekordy.Single().Opis);
            Assert.Empty(UnitOfWork.Instance.MobileRecordRepository.GetByRecordDataType(client.GetDataType()));
        }

        // Offline on the synchronized profile, a new invoice's payment form, payment date and second date are the user's to change
        // (the server grants them per document kind), and Ok keeps the changed ones: the reopened card shows them.
        [Fact]
        public void SynchronizedProfilesNewInvoice_TakesAnotherPaymentFormAndDates_KeptAfterOk()
        {
            LoginOnline();
            Synchronize(complete: true);
            var (paymentDate, date2) = (DateTime.Today.AddDays(3), DateTime.Today.AddDays(1));

            var (writable, kept) = JobHost.Run(async () =>
            {
                CardManager.ShowCreateDocumentCard(EDocumentKind.Invoice, clientId: 2); // BETA, on its transfer
                var card = await JobHost.Shown<DocumentVM>();
                var writable = new[] { card.General.PaymentFormIdCanWrite, card.General.PaymentDateCanWrite, card.General.Date2CanWrite };
                card.General.PaymentFormId = 1; // Gotówka
                (card.General.PaymentDate, card.General.Date2) = (paymentDate, date2);
                await JobHost.Ok(card);
                CardManager.ShowCard<Document>(card.Model.Id);
                var reopened = await JobHost.Shown<DocumentVM>(x => x != card);
                var kept = (reopened.General.PaymentFormId, reopened.General.PaymentDate.Date, reopened.General.Date2.Date);
                await JobHost.Close(reopened);
                return (writable, kept);
            });

            Assert.Equal(new[] { true, true, true }, writable);
            Assert.Equal((1, paymentDate, date2), kept);
        }

        // Offline on the synchronized profile, a new invoice with a position goes up with the next synchronization, and the profile
        // keeps the server's invoice with the server's positions under its ID: the synchronized invoice's card lists them offline.
        [Fact]
        public void SynchronizedProfilesOfflineInvoice_KeepsItsPositionsAfterTheNextSynchronization()
        {
            LoginOnline();
            Synchronize(complete: true);
            var offline = JobHost.Run(async () =>
            {
                CardManager.ShowCreateDocumentCard(EDocumentKind.Invoice, clientId: 2); // BETA
                var card = await JobHost.Shown<DocumentVM>();
                await JobHost.Ok(card);
                CardManager.ShowCard(DocumentHelper.CreatePosition(card.Model, 4), _ => { }); // DLUG
                var position = await JobHost.Shown<DocumentPositionVM>();
                position.Quantity = 10;
                await JobHost.Ok(position);
                return card.Model.Id.Value;
            });

            Assert.Equal(FenraNix.UI.Threading.ExecutionStatus.Success, Synchronize(complete: false));
            var synchronized = ((DocumentOfflineRepository)UnitOfWork.Instance.DocumentRepository).GetIds().Single();
            Assert.True(offline < 0 && synchronized > 0);
            Assert.Equal(new[] { "Długopis niebieski 10" }, UnitOfWork.Instance.DocumentPositionRepository.GetByDocument(synchronized).Select(x => $"{x.Name} {x.Quantity:0.##}"));
        }

        private void LoginOnline() => ProfileManager.Instance.Login(new Profile
        {
            DisplayName = "Online", IsOnline = true, Url = m_api.Url, Port = m_api.Port,
            ApiUserName = ApiServerFixture.ApiLogin, ApiUserPassword = ApiServerFixture.ApiPassword,
            AllarenUserName = ApiServerFixture.UserLogin, AllarenUserPassword = ApiServerFixture.UserPassword,
        });

        // What the Synchronize/CompleteSynchronize commands run: offline mode, then the synchronization plan in the progress window.
        private static FenraNix.UI.Threading.ExecutionStatus Synchronize(bool complete) => JobHost.Run(async () =>
        {
            TalteZa.AppContext.SetOfflineMode();
            var plan = VendoSynchronizer.CreateSynchronizePlan(complete);
            await plan.ExecuteAsync();
            await JobHost.Until(() => !VendoSynchronizer.SynchronizationInProgress); // the plan's Completed clears the dictionaries' caches
            return plan.Status;
        });
    }
}
