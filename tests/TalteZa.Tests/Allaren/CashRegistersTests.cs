using System;
using System.Collections;
using System.Linq;
using Allaren.Framework;
using Allaren.Modules.CashRegisters.UI.ViewModels;
using FenraNix.UI.Components;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Allaren.UI.EntityUI;
using FenraNix.UI;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // Cash register (Allaren half) on the example profile: a new deposit opened in its card by the entity UI manager, its register and
    // amount entered and Ok pressed, is saved and the cash page lists it; then the card's rules: a register and an amount are
    // required, and a card without a number is named by its kind.
    [Collection(nameof(XamFormsTestHost))]
    public class CashRegistersTests : IDisposable
    {
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        private static CashRegisterVM NewCard(eCashRegisterType type) => XamFormsTestHost.Current.Run(() =>
            VendoAsyncClassFactory.CreateEntityVM<CashRegisterVM, CashRegister>(new CashRegister { EType = type, EntryDate = DateTime.Today }));

        private static DataStateType Validate(CashRegisterVM card)
        {
            var state = new DataStateBuilder();
            card.Validate(state);
            return state.StateType;
        }

        [Fact]
        public void Deposit_EnteredOnItsCard_IsSavedByOk_AndThePageListsIt()
        {
            var (before, after, saved) = JobHost.Run(async () =>
            {
                var page = await VendoAsyncClassFactory.Create<CashRegisterPageVM>();
                var before = Numbers(page);

                var shown = VendoEntityUIManager.ShowAsync(new CashRegister { EType = eCashRegisterType.Contribution, EntryDate = DateTime.Today });
                var card = await JobHost.Shown<CashRegisterVM>();
                card.Header.Registry = card.Header.Registers.Single().Id;
                card.Header.Amount = 120.50m;
                card.Header.Currency = 1;
                await UIManager.ExecuteAsync(card, UICommand.Link("Ok")); // the card's Ok button: its controller's Ok command
                var saved = await shown;

                page.CashRegisters.TryRefresh(true);
                return (before, Numbers(page), saved);
            });

            Assert.Equal(new[] { "KP/1/2024 325.80 PLN", "KW/1/2024 50.00 PLN" }, before);
            Assert.True(saved.Id.HasValue);
            Assert.Equal(3, after.Length);
            Assert.EndsWith(" 120.50 PLN", after.Single(x => !before.Contains(x)));
        }

        private static string[] Numbers(CashRegisterPageVM page)
            => ((IEnumerable)page.CashRegisters.Items).Cast<CashRegistersItemVM>().Select(x => x.Number + " " + x.Amount).ToArray();

        [Fact]
        public void Card_RequiresARegisterAndAnAmount_AndIsNamedByItsKindUntilNumbered()
        {
            var withdrawal = NewCard(eCashRegisterType.Draw);

            Assert.Equal(DataStateType.Invalid, Validate(withdrawal));
            withdrawal.Header.Registry = 1;
            Assert.Equal(DataStateType.Invalid, Validate(withdrawal));
            Assert.Equal("Wypłata", withdrawal.ToString());

            withdrawal.Model.Number = "KW/2/2024";
            Assert.Equal("KW/2/2024", withdrawal.ToString());
        }
    }
}
