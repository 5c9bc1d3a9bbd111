using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using Allaren.API;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Models;
using TalteZa.Data;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.UI;
using Xunit;

namespace TalteZa.Tests.Crm
{
    // The client card's General section names the card's commands (ClientController on ClientVM) beside its fields and as
    // the Liabilities label's link: they are links by name, which the running view finds up the sections.
    public class ClientCardLinksTests : System.IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public async Task GeneralSection_ReachesTheCardsPhoneAndEmailCommands_AndTheLiabilitiesLink()
        {
            var card = new ClientVM(UnitOfWork.Instance.ClientRepository.Get(1));
            var model = new OlderApiTests.TestPlatform().ResolveModel(card.General);
            var element = (string name) => model.ViewElements.Single(x => x.Name == name);

            var phone = element(nameof(ClientGeneralVM.PhoneNumber)).Commands.OfType<UIElementCommand>().ToList();
            var links = await Task.WhenAll(phone.Select(x => ((IUIAsyncCommandWithResult)x.Command).ExecuteAsync(null)));

            Assert.Equal(new[] { "SendSms", "Call" }, links.Cast<UILinkAction>().Select(x => x.Link));
            Assert.All(phone, x => Assert.Equal(UICommandSection.Toolbar, x.Section));
            Assert.Equal(new[] { "SendEmail" }, element(nameof(ClientGeneralVM.EmailAddress)).Commands.Select(x => x.Item.Caption));
            Assert.Equal("ShowLiabilitiesList", element(nameof(ClientGeneralVM.Liabilities)).Label.Link.Link);
        }

        // The Liabilities link's list asks the server for the client's report: the example profile has no server, so its load
        // ends in the API's connection error (as an unreachable server's), not in a NullReferenceException.
        [Fact]
        public void LiabilitiesList_OnAProfileWithoutAServer_EndsInTheApisConnectionError()
        {
            var list = new ClientLiabilitiesVM(() => 1);

            var error = Record.Exception(() => ((IEnumerable)list.Items).Cast<object>().Count());

            Assert.Equal(VendoApiExceptionStatus.NoNetworkConnection, Assert.IsType<VendoApiException>(error).Status);
        }
    }
}
