using System.Collections;
using System.Linq;
using TalteZa.Data;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Modules.CRM.Clients.Controllers;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Crm
{
    // A client's Liabilities on an online profile (the API stand-in): the client's invoices with what is left to pay of each;
    // Add Payments has the server prepare the payment of the chosen ones, and the payment saved on its card pays them off.
    [Collection(nameof(XamFormsTestHost))]
    public class ClientLiabilitiesOnlineTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public ClientLiabilitiesOnlineTests(ApiServerFixture api) : base(api)
        {
        }

        [Fact]
        public void PaymentAddedForALiability_PaysItOff()
        {
            var (before, amount, after) = JobHost.Run(async () =>
            {
                new ClientController().ShowLiabilitiesList(new ClientVM(UnitOfWork.Instance.ClientRepository.Get(1)));
                var list = await JobHost.Shown<ClientLiabilitiesVM>();
                string[] Rows() => ((IEnumerable)list.Items).Cast<ClientLiabialitiesItemVM>().Select(x => $"{x.FullNumber} {x.ToPaid}").ToArray();
                var before = Rows();
                list.FocusedItem = ((IEnumerable)list.Items).Cast<object>().Single();
                XamFormsTestHost.AnswerAlerts(Xamarin.Forms.Application.Current.MainPage, true);
                new ClientLiabilitiesController().AddPayments(list);
                var card = await JobHost.Shown<CashRegisterVM>();
                var amount = card.Header.Amount;
                await JobHost.Ok(card);
                await JobHost.Until(() => Rows().Length == 0);
                return (before, amount, Rows());
            });

            Assert.Equal(new[] { "FV/1/2026 1250.30 PLN" }, before);
            Assert.Equal(1250.30m, amount);
            Assert.Empty(after);
        }
    }
}
