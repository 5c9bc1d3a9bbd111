using System;
using System.Linq;
using System.Threading.Tasks;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // Cash register on the example profile: the page's AddKP opens a new deposit card (CardManager), the user enters the
    // amount and presses Ok; the deposit is saved offline with its number and the page's list shows it.
    [Collection(nameof(XamFormsTestHost))]
    public class CashRegisterJobTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void Deposit_AddedThroughThePage_IsSavedAndListed()
        {
            var (before, after, card) = JobHost.Run(async () =>
            {
                var page = new CashRegisterPageVM();
                var before = page.CashRegisters.Count;
                new CashRegistersPageController().AddKP(page);
                var card = await JobHost.Shown<CashRegisterVM>();
                card.Header.Amount = 120.50m;
                card.Header.Description = "Wpłata testowa";
                await JobHost.Ok(card);
                await JobHost.Until(() => page.CashRegisters.Count > before);
                return (before, page.CashRegisters.Count, card);
            });

            Assert.Equal($"MOB/{DateTime.Now:MMdd}/KP/1", card.Model.Number);
            Assert.Equal(before + 1, after);
            Assert.True(card.Model.IsCreated());
        }
    }
}
