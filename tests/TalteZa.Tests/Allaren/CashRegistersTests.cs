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
    // Cash register (Allaren half) on the example profile: the page's "KP" opens a new deposit in its card (the settings' register, PLN),
    // the amount entered and Ok pressed, it is saved and the page lists it (the example's KP a deposit, its KW a withdrawal); then the
    // card's rules: a register and an amount are required, and a card without a number is named by its kind.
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
        public void Deposit_AddedOnThePage_IsSavedByItsCardsOk_AndListed()
        {
            var (before, after, card) = JobHost.Run(async () =>
            {
                var page = await VendoAsyncClassFactory.Create<CashRegisterPageVM>();
                var before = Numbers(page);

                var adding = new global::Allaren.Modules.CashRegisters.UI.Controllers.CashRegistersPageController().AddKP(page);
                var card = await JobHost.Shown<CashRegisterVM>();
                card.Header.Amount = 120.50m;
                await UIManager.ExecuteAsync(card, UICommand.Link("Ok")); // the card's Ok button: its controller's Ok command
                await adding;

                return (before, Numbers(page), card);
            });

            Assert.Equal(new[] { "KP/1/2024 325.80 PLN Contribution", "KW/1/2024 50.00 PLN Draw" }, before);
            Assert.Equal((1, eCashRegisterType.Contribution), (card.Model.RegistryId, card.Model.EType));
            Assert.True(card.Model.IsCreated());
            Assert.Equal(3, after.Length);
            Assert.Equal(card.Model.Number + " 120.50 PLN Contribution", after.Single(x => !before.Contains(x)));
        }

        private static string[] Numbers(CashRegisterPageVM page)
            => ((IEnumerable)page.CashRegisters.Items).Cast<CashRegistersItemVM>().Select(x => x.Number + " " + x.Amount + " " + (eCashRegisterType)x.Model.Type).ToArray();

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
