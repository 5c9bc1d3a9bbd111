using System.Linq;
using FenraNix.UI;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Documents
{
    // Cash settlements on an online profile (the API stand-in): a payment's card settles the payment with one of its client's open
    // items (an invoice); the settlement is listed on the payment and the invoice keeps what the payment did not cover.
    [Collection(nameof(XamFormsTestHost))]
    public class CashSettlementsJobTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public CashSettlementsJobTests(ApiServerFixture api) : base(api)
        {
        }

        [Fact]
        public void Payment_SettledWithAnInvoice_ListsTheSettlement_AndTheInvoiceKeepsTheRest()
        {
            var open = JobHost.Run(async () =>
            {
                CardManager.ShowCard<CashRegister>(1); // KP of 500.00 from ALFA
                var card = await JobHost.Shown<CashRegisterVM>();
                _ = UIManager.ExecuteAsync(card, UICommand.Link(nameof(CashRegisterController.AddSettlement)));
                var items = await JobHost.Shown<SettlementsSelectVM>();
                items.FocusedRow = items.Items.Single(x => x.Model.SettlementWith == "FV/1/2026");
                await JobHost.Ok(items);
                await JobHost.Until(() => UnitOfWork.Instance.SettlementRepository.GetSettlementList(1).Any());
                return new SettlementsSelectVM(1).Items.Select(x => $"{x.Model.SettlementWith} {x.Model.Remained:0.00}").ToArray();
            });

            Assert.Equal(new[] { "FV/1/2026 500.00" },
                UnitOfWork.Instance.SettlementRepository.GetSettlementList(1).Select(x => $"{x.SettlementWith} {x.Amount:0.00}"));
            Assert.Equal(new[] { "FV/1/2026 750.30", "KP/1/2026 0.00" }, open);
        }
    }
}
