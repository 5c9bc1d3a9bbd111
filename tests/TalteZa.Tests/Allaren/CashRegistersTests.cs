using System;
using System.Collections;
using System.Linq;
using Allaren.Framework;
using Allaren.Modules.CashRegisters.UI.ViewModels;
using FenraNix.UI.Components;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // Cash register (Allaren half) on the example profile: the page lists the cash documents, a new deposit card (built the way the
    // entity UI manager builds it) offers the profile's register and takes the amount; then the card's rules: a register and an
    // amount are required, and a card without a number is named by its kind.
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
        public void Deposit_OnThePage_ListsTheCashDocuments_AndANewCardTakesRegisterAndAmount()
        {
            var listed = XamFormsTestHost.Current.Run(async () =>
            {
                var page = await VendoAsyncClassFactory.Create<CashRegisterPageVM>();
                return ((IEnumerable)page.CashRegisters.Items).Cast<CashRegistersItemVM>().Select(x => x.Number + " " + x.Amount).ToList();
            });
            var card = NewCard(eCashRegisterType.Contribution);

            card.Header.Registry = card.Header.Registers.Single().Id;
            card.Header.Amount = 120.50m;

            Assert.Equal(new[] { "KP/1/2024 325.80 PLN", "KW/1/2024 50.00 PLN" }, listed);
            Assert.Equal("Wpłata", card.ToString());
            Assert.Equal("KASA", card.Header.Registers.Single().DisplayName);
            Assert.Equal((1, 120.50m), (card.Model.RegistryId, card.Model.Amount));
            Assert.NotEqual(DataStateType.Invalid, Validate(card));
        }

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
