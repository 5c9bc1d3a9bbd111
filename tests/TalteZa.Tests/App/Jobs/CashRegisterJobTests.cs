using System;
using System.Linq;
using System.Threading.Tasks;
using Allaren.API.DTO.Platnosci;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // Cash register on the example profile: the page's AddKP (deposit) or AddKW (withdrawal) opens a new card (CardManager),
    // showing its currency by name, the user enters the amount and presses Ok; the entry is saved offline with its number and the page's list shows it.
    // The storno a withdrawal's card runs once the user confirms marks it as a storno entry.
    [Collection(nameof(XamFormsTestHost))]
    public class CashRegisterJobTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        private static async Task<(int Listed, CashRegisterVM Card, string[] Fields)> AddThroughThePage(Action<CashRegisterPageVM> add, decimal amount, string description)
        {
            var page = new CashRegisterPageVM();
            var before = page.CashRegisters.Count;
            add(page);
            var card = await JobHost.Shown<CashRegisterVM>();
            var fields = await XamFormsTestHost.WaitFor(() => // what the card's fields show, once shown (its amount, 0.00, among them)
            {
                var texts = Application.Current.MainPage.Navigation.ModalStack.Append(Application.Current.MainPage)
                    .SelectMany(XamFormsTestHost.Descendants).OfType<Entry>().Select(x => x.Text).ToArray();
                return texts.Contains("0.00") ? texts : null;
            });
            card.Header.Amount = amount;
            card.Header.Description = description;
            await JobHost.Ok(card);
            await JobHost.Until(() => page.CashRegisters.Count > before);
            return (page.CashRegisters.Count - before, card, fields);
        }

        [Fact]
        public void Deposit_AddedThroughThePage_IsSavedAndListed()
        {
            var (listed, card, fields) = JobHost.Run(() => AddThroughThePage(new CashRegistersPageController().AddKP, 120.50m, "Wpłata testowa"));

            Assert.Contains("Złoty polski", fields); // the card's currency, by name
            Assert.Equal($"MOB/{DateTime.Now:MMdd}/KP/1", card.Model.Number);
            Assert.Equal(1, listed);
            Assert.True(card.Model.IsCreated());
        }

        [Fact]
        public void Withdrawal_AddedThroughThePage_IsNumberedListed_AndStornoCancelsIt()
        {
            var (listed, card, _) = JobHost.Run(async () =>
            {
                var added = await AddThroughThePage(new CashRegistersPageController().AddKW, 40.50m, "Zakup materiałów biurowych");
                UnitOfWork.Instance.CashRegisterRepository.Storno(added.Card.Model.Id.Value); // what Storno runs after the user's Yes
                added.Card.RefreshModel();
                return added;
            });

            Assert.Equal(1, listed);
            Assert.Equal($"MOB/{DateTime.Now:MMdd}/KW/1", card.Model.Number);
            var saved = UnitOfWork.Instance.CashRegisterRepository.Get(card.Model.Id.Value);
            Assert.Equal((true, StanPlatnosci.Storno), (saved.IsStorno, saved.EState));
        }

        // The page's list filter keeps the entries of its period and register, as the server's list does: May 2024 holds the
        // example data's deposit KP/1/2024 alone (its withdrawal is of June), the bank register none.
        [Fact]
        public void CashRegisterList_KeepsTheEntriesOfTheFiltersPeriodAndRegister()
        {
            var may = new TalteZa.Models.CashRegisters.CashRegisterListsFilter { Start = new DateTime(2024, 5, 1), End = new DateTime(2024, 6, 1) };
            var bank = new TalteZa.Models.CashRegisters.CashRegisterListsFilter { Start = null, End = null, RegistryId = 2 };

            Assert.Equal(new[] { "KP/1/2024" }, UnitOfWork.Instance.CashRegisterRepository.GetCashRegisterList(null, may).Select(x => x.Number));
            Assert.Empty(UnitOfWork.Instance.CashRegisterRepository.GetCashRegisterList(null, bank));
        }
    }
}
