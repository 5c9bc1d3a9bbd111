using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.CRM.ClientPeople.ViewModels;
using TalteZa.Modules.CRM.Clients.Controllers;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.Modules.CRM.PhoneNumbers;
using TalteZa.Modules.CRM.PhoneNumbers.ViewModels;
using TalteZa.Modules.CRM.EmailAddresses;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;
using ClientPersonController = TalteZa.Modules.CRM.ClientPeople.Controllers.ClientPersonController;

namespace TalteZa.Tests.Crm
{
    // A client's people, phone numbers and e-mail addresses on the example profile, as the client card's commands and label
    // links open them.
    [Collection(nameof(XamFormsTestHost))]
    public class ClientContactsJobTests : System.IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        private static string[] Rows(object list) => ((IEnumerable)list).Cast<object>().Select(x => (string)x.GetType().GetProperty("DisplayName").GetValue(x)).ToArray();

        // The card's AddClientPerson opens a new person of the client; its Ok saves it and the People tab lists it.
        [Fact]
        public void ClientCard_APersonAddedThroughTheCard_IsListedOnItsPeopleTab()
        {
            var people = JobHost.Run(async () =>
            {
                CardManager.ShowCard<Client>(1);
                var card = await JobHost.Shown<ClientVM>();
                new ClientController().AddClientPerson(card);
                var person = await JobHost.Shown<ClientPersonVM>();
                person.Forename = "Anna";
                person.Surname = "Nowak";
                await JobHost.Ok(person);
                await JobHost.Until(() => Rows(card.People.Items).Contains("Nowak Anna"));
                var listed = Rows(card.People.Items);
                await JobHost.Close(card);
                return listed;
            });

            Assert.Equal(new[] { "Lewandowska Ewa", "Nowak Anna", "Zieliński Tomasz" }, people);
        }

        // The phone number and e-mail labels of the client card and of a person's card list the numbers and addresses the
        // synchronization stored for the client and for the person (and no one else's).
        [Fact]
        public void PhoneAndEmailLabels_ListTheClientsAndThePersonsOwnNumbersAndAddresses()
        {
            var (clientPhones, clientEmails, personPhones, personEmails) = JobHost.Run(async () =>
            {
                CardManager.ShowCard<Client>(1);
                var card = await JobHost.Shown<ClientVM>();
                new ClientController().ShowPhoneNumbers(card);
                var phones = Rows((await JobHost.Shown<PhoneNumbersVM>()).Items);
                await JobHost.Close(await JobHost.Shown<PhoneNumbersVM>());
                new ClientController().ShowEmailAddresses(card);
                var emails = Rows((await JobHost.Shown<EmailAddressesVM>()).Items);
                await JobHost.Close(await JobHost.Shown<EmailAddressesVM>());

                CardManager.ShowCard<ClientPerson>(11);
                var person = await JobHost.Shown<ClientPersonVM>();
                new ClientPersonController().ShowPhoneNumbers(person);
                var personPhoneList = Rows((await JobHost.Shown<PhoneNumbersVM>()).Items);
                await JobHost.Close(await JobHost.Shown<PhoneNumbersVM>());
                new ClientPersonController().ShowEmailAddresses(person);
                var personEmailList = Rows((await JobHost.Shown<EmailAddressesVM>()).Items);
                await JobHost.Close(await JobHost.Shown<EmailAddressesVM>());
                await JobHost.Close(person);
                await JobHost.Close(card);
                return (phones, emails, personPhoneList, personEmailList);
            });

            Assert.Equal(new[] { "22 555 01 01" }, clientPhones);
            Assert.Equal(new[] { "biuro@alfa.example.pl" }, clientEmails);
            Assert.Equal(new[] { "601 111 222" }, personPhones);
            Assert.Equal(new[] { "tomasz.zielinski@alfa.example.pl" }, personEmails);
        }

        // The phone book's query (given SQL) joins a number to clients, people and employees by id alone: each number of the
        // example data finds its one owner (the example keeps those ids apart), whom a call from it names.
        [Fact]
        public void ExampleNumbers_EachFindsItsOneOwner()
        {
            var owners = DbManager.ExecuteColumn<string>("SELECT normalized_number FROM tb_phone_number ORDER BY id")
                .Select(x => string.Join(", ", UnitOfWork.Instance.PhoneNumberRepository.GetConnectedObjects(x, null).Select(o => o.DisplayName)));

            Assert.Equal(new[] { "Hurtownia Alfa Sp. z o.o.", "Sklep Beta s.c.", "Maria Kowalska", "Hurtownia Alfa Sp. z o.o. - Tomasz Zieliński",
                "Sklep Beta s.c. - Marek Wójcik" }, owners);
        }

        // A list shows its search box only where it searches: the card's Documents tab does; its People tab and the labels'
        // phone numbers and e-mail addresses, whose lists take no search text, show none.
        [Fact]
        public void SearchBox_OnTheCardsDocuments_NotOnItsPeoplePhoneNumbersAndEmailAddresses()
        {
            var boxes = JobHost.Run<bool[]>(async () =>
            {
                static bool Shows(Element x) => x is not VisualElement v || v.IsVisible && (x.Parent is not VisualElement || Shows(x.Parent));
                static async Task<bool> SearchBoxOn(Page page)
                {
                    await XamFormsTestHost.WaitFor(() => XamFormsTestHost.Descendants(page).OfType<ListView>().FirstOrDefault(x => x.ItemsSource?.Cast<object>().Any() == true));
                    return XamFormsTestHost.Descendants(page).OfType<SearchBar>().Any(Shows);
                }
                static Page Top() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() ?? Application.Current.MainPage;

                CardManager.ShowCard<Client>(1);
                var card = await JobHost.Shown<ClientVM>();
                var tabs = await XamFormsTestHost.WaitFor(() => XamFormsTestHost.Descendants(Top()).Prepend(Top()).OfType<TabbedPage>().FirstOrDefault(x => x.Children.Count > 1));
                async Task<bool> Tab(string title) => await SearchBoxOn(tabs.CurrentPage = tabs.Children.Single(x => x.Title == title));
                var (documents, people) = (await Tab("Documents"), await Tab("People"));
                new ClientController().ShowPhoneNumbers(card);
                var phones = await JobHost.Shown<PhoneNumbersVM>();
                var phonesBox = await SearchBoxOn(Top());
                await JobHost.Close(phones);
                new ClientController().ShowEmailAddresses(card);
                var emails = await JobHost.Shown<EmailAddressesVM>();
                var emailsBox = await SearchBoxOn(Top());
                await JobHost.Close(emails);
                await JobHost.Close(card);
                return new[] { documents, people, phonesBox, emailsBox };
            });

            Assert.Equal(new[] { true, false, false, false }, boxes);
        }
    }
}
