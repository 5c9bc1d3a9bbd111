/*
 * Runs the Allaren CRM view models and controllers against a new SQLite database for each test
 * instance. The constructor points DbManager at a file in a temp folder of its own and initializes
 * database 1, whose example clients the tests expect to find. Every job runs through OnUi on the
 * test host with a Forms Application in place. The asserts read results back through the
 * UnitOfWork.Instance repositories.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Framework;
using Allaren.Modules.CRM.ClientPeople.UI.Controllers;
using Allaren.Modules.CRM.ClientPeople.UI.ViewModels;
using Allaren.Modules.CRM.Clients.UI.ViewModels;
using Allaren.Modules.CRM.EmailAddresses.UI.Controllers;
using Allaren.Modules.CRM.EmailAddresses.UI.ViewModels;
using Allaren.API.DTO;
using ELMEVEX.Data.DB.SQLite;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // The Allaren CRM jobs on the example profile's database (offline), through the view models and controllers the app opens.
    [Collection(nameof(XamFormsTestHost))]
    public class CrmClientTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives a GUID of hex digits only, so each instance gets a folder of its
        /// own and no two runs share database files.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-crm-" + Guid.NewGuid().ToString("N"));

        public CrmClientTests()
        {
            Directory.CreateDirectory(m_dir);
            // LinkProviderFactory is static, so each instance sets it again before initializing.
            // The id becomes part of the file name, so database 1 is TalteZa1.sqlite in this
            // folder.
            DbManager.LinkProviderFactory = id => new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, $"TalteZa{id}.sqlite")};Pooling=False");
            // Database 1 is set up here, before any test body reaches the repositories.
            DbManager.InitializeDatabase(1, true);
        }

        public void Dispose()
        {
            TestFolders.Leave(m_dir);
        }

        // The app's Forms application with a page, as the controllers show their messages on it.
        private static T OnUi<T>(Func<Task<T>> job) => XamFormsTestHost.Current.Run(async () =>
        {
            // Xamarin.Forms stores the new Application as Application.Current when it is
            // constructed, so the instance is still reachable even though it is discarded here.
            _ = new Xamarin.Forms.Application { MainPage = new Xamarin.Forms.ContentPage() };
            return await job();
        });

        [Fact]
        public void Clients_list_shows_the_example_clients_and_filters_by_group()
        {
            var (all, group1) = OnUi(async () =>
            {
                var vm = await VendoAsyncClassFactory.Create<ClientsVM>();
                // The codes are sorted, so the comparison does not depend on the order the list
                // loads in.
                var before = ((IEnumerable)vm.Items).Cast<ClientListItemVM>().Select(x => x.Code).OrderBy(x => x).ToArray();
                ((global::Allaren.Modules.CRM.Clients.Data.Models.ClientListFilter)vm.Filter.Filter).Group = 1;
                ((global::Allaren.Collections.ObjectModel.IReportSource)vm.Items).Refresh();
                // The items are read again only after Refresh, because setting the filter's Group
                // alone is not followed by a reload in this test.
                var after = ((IEnumerable)vm.Items).Cast<ClientListItemVM>().Select(x => x.Code).OrderBy(x => x).ToArray();
                return (before, after);
            });

            Assert.Equal(new[] { "ALFA", "BETA", "KOWALSKA" }, all);
            // Group 1 leaves out ALFA and keeps the other two example clients.
            Assert.Equal(new[] { "BETA", "KOWALSKA" }, group1);
        }

        [Fact]
        public void Client_person_added_through_its_card_is_saved_and_listed_with_the_client()
        {
            var result = OnUi(async () =>
            {
                // DefaultClientId 2 ties the new person to client 2, whose people the asserts
                // list.
                var vm = await VendoAsyncClassFactory.CreateEntityVM<ClientPersonVM, ClientPerson>(
                    new ClientPerson { DefaultClientId = 2, Forename = "Anna", Surname = "Nowak", EmailAddress = "anna@beta.example.pl", PhoneNumber = "604 777 888" });
                // The result of Ok is returned, so the test can check what Ok asks the window to
                // do after saving.
                return await new ClientPersonController().Ok(vm);
            });

            // A UIWindowCloseRequest means a successful Ok asks for the person's card to be
            // closed.
            Assert.IsType<FenraNix.UI.UIWindowCloseRequest>(result);
            var people = UnitOfWork.Instance.ClientPersonRepository.GetClientPersonList(2, null);
            var anna = people.Single(x => x.Surname == "Nowak");
            Assert.Equal("anna@beta.example.pl", anna.EmailAddress);
            // The phone number is checked through the list item view model, which is how the
            // client's list shows it.
            Assert.Equal("604 777 888", new ClientPersonListItemVM(anna).PhoneNumber);
            // Client 2 already had Wójcik, so exactly two people after the save shows the person
            // was stored once.
            Assert.Equal(new[] { "Nowak", "Wójcik" }, people.Select(x => x.Surname).OrderBy(x => x));
        }
    
        [Fact]
        public void Email_address_added_through_its_card_is_listed_with_the_client()
        {
            var listed = OnUi(async () =>
            {
                // The connected type Klient and id 2 attach the address to client 2.
                var vm = await VendoAsyncClassFactory.CreateEntityVM<EmailAddressVM, EmailAddress>(
                    new EmailAddress { EConnectedObjectType = TypDanychRekordu.Klient, ConnectedObjectID = 2, Address = "zamowienia@beta.example.pl" });
                await new EmailAddressController().Ok(vm);
                // The list is built directly from the record type and a function that returns the
                // client id, not through the factory.
                var list = new EmailAddressesVM(TypDanychRekordu.Klient, () => 2);
                return ((IEnumerable)list.Items).Cast<EmailAddressesItemVM>().Select(x => x.DisplayName).OrderBy(x => x).ToArray();
            });

            // sklep@ is the address the profile already holds for client 2, and the new address is
            // listed beside it.
            Assert.Equal(new[] { "sklep@beta.example.pl", "zamowienia@beta.example.pl" }, listed);
        }
    }
}
