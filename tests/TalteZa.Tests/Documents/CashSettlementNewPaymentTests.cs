/*
 * Adds a KP through the cash register page and fills its header. It saves the KP with Apply and
 * then, from the same card, settles it with one open item. The test waits until the card's
 * Settlement tab has rows, closes the card, and returns those rows with the header's remaining
 * amount. The assertions expect a single settlement covering the whole 100.00, leaving 0
 * remaining.
 */
using System.Collections;
using System.Linq;
using FenraNix.UI;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Documents
{
    // A new KP saved with Apply is settled on its own card: its Settlement tab reads the id the payment got when saved.
    [Collection(nameof(XamFormsTestHost))]
    public class CashSettlementNewPaymentTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public CashSettlementNewPaymentTests(ApiServerFixture api) : base(api)
        {
        }

        [Fact]
        public void NewPayment_SavedWithApply_IsSettledOnItsCard()
        {
            var (rows, remained) = JobHost.Run(async () =>
            {
                new CashRegistersPageController().AddKP(new CashRegisterPageVM());
                var card = await JobHost.Shown<CashRegisterVM>();
                card.Header.Amount = 100m;
                card.Header.PaymentFormId = 1;
                card.Header.Contractor = 1; // ALFA
                // Apply is awaited first, so the payment is saved before the settlement is added.
                await UIManager.ExecuteAsync(card, UICommand.Apply());
                // Not awaited: the command shows the selection window, and the next lines answer
                // that window.
                _ = UIManager.ExecuteAsync(card, UICommand.Link(nameof(CashRegisterController.AddSettlement)));
                var items = await JobHost.Shown<SettlementsSelectVM>();
                items.FocusedRow = items.Items.Single(x => x.Model.SettlementWith == "FV/1/2026");
                await JobHost.Ok(items);
                // The settlement reaches the card only after Ok, so the test waits until the tab
                // has at least one row.
                await JobHost.Until(() => card.Settlement.Count > 0);
                var rows = ((IEnumerable)card.Settlement.Items).Cast<SettlementsItemVM>().Select(x => $"{x.Model.SettlementWith} {x.Model.Amount:0.00}").ToArray();
                await JobHost.Close(card);
                return (rows, card.Header.Remained);
            });

            Assert.Equal(new[] { "FV/1/2026 100.00" }, rows);
            Assert.Equal(0m, remained);
        }
    }
}
