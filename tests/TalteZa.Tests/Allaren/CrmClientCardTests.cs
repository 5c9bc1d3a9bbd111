using System.Linq;
using Allaren.Framework;
using Allaren.Modules.CRM.Clients.UI.Controllers;
using Allaren.Modules.CRM.Clients.UI.ViewModels;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.CRM.PhoneNumbers;
using TalteZa.Modules.CRM.PhoneNumbers.Controllers;
using TalteZa.Modules.CRM.PhoneNumbers.ViewModels;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Allaren.API.DTO.CRM;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // The Allaren client card on the example profile: a new company is entered on the card's data page and saved with Ok,
    // then opened again, its address changed and saved; the client list finds it.
    [Collection(nameof(XamFormsTestHost))]
    public class CrmClientCardTests : System.IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void Client_added_and_edited_through_its_card()
        {
            var id = JobHost.Run(async () =>
            {
                var card = await VendoAsyncClassFactory.CreateEntityVM<ClientVM, Client>(new Client { KindId = 1, ETyp = KlientTyp.Firma });
                card.General.Code = "GAMMA";
                ((ClientGeneralVM.ClientAsCompanyIdentityViewModel)card.General.Identity).Name = "Gamma S.A.";
                card.General.City = "Gdańsk";
                await new ClientController().Ok(card);
                return card.Model.Id.Value;
            });
            JobHost.Run(async () =>
            {
                var card = await VendoAsyncClassFactory.CreateEntityVM<ClientVM, Client>(UnitOfWork.Instance.ClientRepository.Get(id));
                card.General.Street = "Długa 5";
                await new ClientController().Ok(card);
                return true;
            });

            var saved = UnitOfWork.Instance.ClientRepository.Get(id);
            Assert.Equal(("GAMMA", "Gamma S.A.", "Gdańsk", "Długa 5"), (saved.Code, saved.Name, saved.AddressCity, saved.AddressStreet));
            Assert.Contains(UnitOfWork.Instance.ClientRepository.GetClientList("gamma"), x => x.Id == id);
        }
    
        [Fact]
        public void Client_card_people_page_lists_the_clients_people()
        {
            var people = JobHost.Run(async () =>
            {
                var card = await VendoAsyncClassFactory.CreateEntityVM<ClientVM, Client>(UnitOfWork.Instance.ClientRepository.Get(1));
                return ((System.Collections.IEnumerable)card.People.Items).Cast<global::Allaren.Modules.CRM.ClientPeople.UI.ViewModels.ClientPersonListItemVM>()
                    .Select(x => (x.Name, x.PhoneNumber)).ToArray();
            });

            Assert.Equal(new[] { ("Lewandowska Ewa", "602 333 444"), ("Zieliński Tomasz", "601 111 222") }, people);
        }
    
        [Fact]
        public void Client_card_map_shows_the_address_and_needs_a_city()
        {
            var (map, withCity, withoutCity) = JobHost.Run(async () =>
            {
                var controller = new ClientGeneralController();
                var card = await VendoAsyncClassFactory.CreateEntityVM<ClientVM, Client>(UnitOfWork.Instance.ClientRepository.Get(1));
                var withCity = controller.CanShowMap(card.General).Available;
                controller.ShowMap(card.General);
                card.General.City = " ";
                return (card.General.Map, withCity, controller.CanShowMap(card.General).Available);
            });

            Assert.True(withCity);
            Assert.Contains("Warszawa", map);
            Assert.False(withoutCity);
        }

        [Fact]
        public void Client_card_takes_the_gps_position_only_of_a_client_the_server_knows()
        {
            var (known, added) = JobHost.Run(async () =>
            {
                var controller = new ClientGeneralController();
                var card = await VendoAsyncClassFactory.CreateEntityVM<ClientVM, Client>(UnitOfWork.Instance.ClientRepository.Get(1));
                var added = await VendoAsyncClassFactory.CreateEntityVM<ClientVM, Client>(new Client { KindId = 1, ETyp = KlientTyp.Firma, Code = "DELTA" });
                await new ClientController().Ok(added);
                return (controller.CanGetGpsLocalization(card.General), controller.CanGetGpsLocalization(added.General));
            });

            Assert.True(known.Available && known.Visible);
            Assert.False(added.Visible); // saved offline only (a temporary negative id) until the server takes it
        }
    
        [Fact]
        public void Phone_number_added_from_the_client_card()
        {
            JobHost.Run(async () =>
            {
                var card = await VendoAsyncClassFactory.CreateEntityVM<ClientVM, Client>(UnitOfWork.Instance.ClientRepository.Get(2));
                var shown = new ClientGeneralController().ShowPhoneNumbers(card.General);
                var numbers = await JobHost.Shown<PhoneNumbersVM>();
                new PhoneNumbersController().Add(numbers);
                var number = await JobHost.Shown<PhoneNumberVM>();
                number.Number = "58 555 12 12";
                await JobHost.Ok(number);
                await JobHost.Close(numbers);
                await shown;
                return true;
            });

            Assert.Contains(UnitOfWork.Instance.PhoneNumberRepository.GetList(global::Allaren.API.DTO.TypDanychRekordu.Klient, new[] { 2 }), x => x.Number == "58 555 12 12");
        }
    }
}
