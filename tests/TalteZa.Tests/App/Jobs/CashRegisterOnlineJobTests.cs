/*
 * Tests the cash register online against the ApiServerFixture server. The first class sets up its
 * own SQLite databases in a new temp folder and logs in online. The second class relies on
 * AllarenOnlineProfile for its setup. Current-state checks read the page's summary dialog, or the
 * repository's summary interface directly, as text rows of payment form and balance. The list
 * check narrows the list's date filter around the single seeded payment and one added a day later,
 * and compares the numbers each period lists.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Logic;
using Allaren.UI.ViewModels;
using ELMEVEX.Data.DB.SQLite;
using TalteZa.Data;
using TalteZa.Data.Repositories.CashRegisters;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.XamForms;
using TalteZa.UI.ViewModels;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // The cash register's current state is the server's (only the online repository answers it): logged in online to the
    // API stand-in, the page's CurrentState shows the register's balance per payment form and currency; a deposit added
    // through the page's AddKP card raises it by its amount.
    [Collection(nameof(XamFormsTestHost))]
    public class CashRegisterOnlineJobTests : IDisposable, IClassFixture<ApiServerFixture>
    {
        /// <summary>
        /// Each test-class instance gets its own folder, so database files from earlier runs are
        /// never reused.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-cash-" + Guid.NewGuid().ToString("N"));

        public CashRegisterOnlineJobTests(ApiServerFixture api)
        {
            Directory.CreateDirectory(m_dir);
            TestAppPlatform.EnsureInitialized();
            // Each profile database id maps to its own file, e.g. id 3 to TalteZa3.sqlite in
            // m_dir, with pooling turned off.
            DbManager.LinkProviderFactory = id => new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, $"TalteZa{id}.sqlite")};Pooling=False");
            CentralDbManager.LinkProvider = new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, "Central.sqlite")};Pooling=False");
            CentralDbManager.InitializeDatabase();
            // Settings are cleared so the login below starts from empty settings.
            SettingsManager.Clear();
            ProfileManager.Instance.Login(new Profile
            {
                IsOnline = true, Url = api.Url, Port = api.Port,
                ApiUserName = ApiServerFixture.ApiLogin, ApiUserPassword = ApiServerFixture.ApiPassword,
                AllarenUserName = ApiServerFixture.UserLogin, AllarenUserPassword = ApiServerFixture.UserPassword,
            });
        }

        public void Dispose()
        {
            // Logout runs before the folder holding the session's databases is left.
            AppLogout.RunAndWait();
            TestFolders.Leave(m_dir);
        }

        private static async Task<string[]> CurrentState(CashRegisterPageVM page)
        {
            new CashRegistersPageController().CurrentState(page);
            var state = await JobHost.Shown<CashRegisterCurrentStateVM>();
            // Each row is the payment form, a space, then the state text with amount and currency,
            // e.g. "GOT 500.00 PLN".
            var rows = ((IEnumerable)state.Items).Cast<CashRegisterCurrentStateItemVM>().Select(x => x.Model.PaymentForm + " " + x.Sate).ToArray();
            // The dialog is closed before returning, so a later call opens and waits for a new
            // one.
            await JobHost.Close(state);
            return rows;
        }

        [Fact]
        public void Deposit_AddedThroughThePage_RaisesTheCurrentState()
        {
            var (before, after) = JobHost.Run(async () =>
            {
                var page = new CashRegisterPageVM();
                var before = await CurrentState(page);
                new CashRegistersPageController().AddKP(page);
                var card = await JobHost.Shown<CashRegisterVM>();
                card.Header.Amount = 120.50m;
                // Payment form 1 is the GOT row, so the deposit raises that row: 500.00 + 120.50 =
                // 620.50.
                card.Header.PaymentFormId = 1;
                await JobHost.Ok(card);
                return (before, await CurrentState(page));
            });

            Assert.Equal(new[] { "GOT 500.00 PLN" }, before);
            Assert.Equal(new[] { "GOT 620.50 PLN" }, after);
        }

        // The current state's rule: per payment form and currency, deposits less withdrawals (register 2 starts empty).
        [Fact]
        public void CurrentState_SumsDepositsLessWithdrawals_PerPaymentFormAndCurrency()
        {
            // Upserts entries straight into the repository for register 2, bypassing any card.
            void Add(eCashRegisterType type, decimal amount, int paymentForm, int currency) => UnitOfWork.Instance.CashRegisterRepository.Upsert(
                new CashRegister { RegistryId = 2, EType = type, Amount = amount, PaymentFormId = paymentForm, CurrencyID = currency, EntryDate = DateTime.Now, CreatorId = 1 });

            Add(eCashRegisterType.Contribution, 100m, 1, 1);
            Add(eCashRegisterType.Draw, 30m, 1, 1);
            Add(eCashRegisterType.Contribution, 50m, 2, 1);
            Add(eCashRegisterType.Contribution, 20m, 1, 2);
            // Traced: form 1, currency 1 is 100 − 30 = 70; form 2, currency 1 is 50; form 1,
            // currency 2 is 20. The rows are asserted in the order the repository returns them.
            var state = ((ICashRegisterSummaryRepository)UnitOfWork.Instance.CashRegisterRepository).GetCurrentState(2);

            Assert.Equal(new[] { "GOT PLN 70", "PRZ14 PLN 50", "GOT EUR 20" }, state.Select(x => $"{x.PaymentForm} {x.Currency} {x.Sate:0.##}"));
        }
    }

    // The Kasa list online keeps the payments whose date (DataOperacji) meets its filter's period, the period's end outside it:
    // periods set around the seed's payment, as the app reads its date, and a payment added the day after it.
    [Collection(nameof(XamFormsTestHost))]
    public class CashRegisterListOnlineJobTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public CashRegisterListOnlineJobTests(ApiServerFixture api) : base(api)
        {
        }

        [Fact]
        public void CashRegisterList_ListsThePaymentsOfTheFiltersPeriod()
        {
            var (seed, added, periods) = JobHost.Run(() =>
            {
                var list = new CashRegisterPageVM().CashRegisters;
                // Sets the date range, refreshes the list, and reads the models it then lists.
                CashRegisterListItemModel[] Listed(DateTime start, DateTime end)
                {
                    ((IFilterWithDateTimeRange)list.Filter).DateTimeRange = new FilterDateTimeRange { Start = start, End = end };
                    list.Refresh();
                    return ((IEnumerable)list.Items).Cast<CashRegistersItemVM>().Select(x => x.Model).ToArray();
                }

                // With the widest range the list holds exactly one payment, the seed, and its date
                // as read here anchors every period below.
                var seed = Listed(FilterDateTimeRange.MinDate, FilterDateTimeRange.MaxDate).Single();
                var day = seed.Date;
                // The added payment is dated one day after the seed, so the periods can separate
                // the two.
                UnitOfWork.Instance.CashRegisterRepository.Upsert(new CashRegister
                    { RegistryId = 1, EType = eCashRegisterType.Contribution, Amount = 10m, PaymentFormId = 1, CurrencyID = 1, EntryDate = day.AddDays(1), CreatorId = 1 });
                var added = Listed(FilterDateTimeRange.MinDate, FilterDateTimeRange.MaxDate).Single(x => x.Id != seed.Id).Number;
                // Traced: [day, day+1) lists the seed, [day+1, day+2) lists the added payment, and
                // [day−7, day) lists neither, because each period's end is excluded.
                var periods = new[] { Listed(day, day.AddDays(1)), Listed(day.AddDays(1), day.AddDays(2)), Listed(day.AddDays(-7), day) }
                    .Select(x => x.Select(p => p.Number).ToArray()).ToArray();
                // Nothing in this job awaits, so its result is wrapped in Task.FromResult for
                // JobHost.Run.
                return Task.FromResult((seed.Number, added, periods));
            });

            Assert.Equal(new[] { new[] { seed }, new[] { added }, new string[0] }, periods);
        }
    }
}
