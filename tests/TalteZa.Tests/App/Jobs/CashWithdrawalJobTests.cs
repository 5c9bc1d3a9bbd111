using System;
using System.Linq;
using Allaren.API.DTO.Platnosci;
using TalteZa.Data;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // Cash withdrawal (KW) on the example profile: the page's AddKW opens a new withdrawal card, the user enters the amount
    // and presses Ok; the withdrawal is numbered and listed. The storno its card's Storno runs once the user confirms marks it
    // as a storno entry.
    [Collection(nameof(XamFormsTestHost))]
    public class CashWithdrawalJobTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void Withdrawal_AddedThroughThePage_IsNumberedListed_AndStornoCancelsIt()
        {
            var (listed, card) = JobHost.Run(async () =>
            {
                var page = new CashRegisterPageVM();
                var before = page.CashRegisters.Count;
                new CashRegistersPageController().AddKW(page);
                var card = await JobHost.Shown<CashRegisterVM>();
                card.Header.Amount = 40.50m;
                card.Header.Description = "Zakup materiałów biurowych";
                await JobHost.Ok(card);
                await JobHost.Until(() => page.CashRegisters.Count > before);

                UnitOfWork.Instance.CashRegisterRepository.Storno(card.Model.Id.Value); // what Storno runs after the user's Yes
                card.RefreshModel();
                return (page.CashRegisters.Count - before, card);
            });

            Assert.Equal(1, listed);
            Assert.Equal($"MOB/{DateTime.Now:MMdd}/KW/1", card.Model.Number);
            var saved = UnitOfWork.Instance.CashRegisterRepository.Get(card.Model.Id.Value);
            Assert.Equal((true, StanPlatnosci.Storno), (saved.IsStorno, saved.EState));
        }
    }
}
