using System.Collections;
using System.Linq;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.UserActivities;
using TalteZa.Modules.UserActivities.ViewModels;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.App.Home
{
    // Recent cards (the menu's Aktywność) on the example profile: a client's card the user opened is listed first, and
    // Enter on it opens that card again (CardManager by the record type the card was shown with).
    [Collection(nameof(XamFormsTestHost))]
    public class UserActivitiesTests : System.IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void OpenedCard_IsListedInTheRecentCards_AndOpensAgain()
        {
            var (listed, reopened) = JobHost.Run(async () =>
            {
                _ = UserActivitiesManager.Current; // the Aktywność window's Available does this when the menu is built
                CardManager.ShowCard<Client>(1);
                await JobHost.Close(await JobHost.Shown<TalteZa.Modules.CRM.Clients.ViewModels.ClientVM>());

                var recent = new UserActivitiesVM();
                recent.TryRefresh(true);
                var items = ((IEnumerable)recent.Items).Cast<UserActivityItemVM>().ToList();
                recent.FocusedItem = items.First();
                recent.Enter();
                return (items.Select(x => x.DisplayName).ToArray(), await JobHost.Shown<TalteZa.Modules.CRM.Clients.ViewModels.ClientVM>());
            });

            Assert.Equal("Klient: ALFA", listed.First());
            Assert.NotNull(reopened);
        }
    }
}
