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
    // Recent cards (the menu's Aktywność) on the example profile: the cards the user opened (a client's, a document's) are
    // listed, the last first, and Enter on each opens that card again (CardManager by the record type the card was shown with).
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
                CardManager.ShowCard<Document>(1);
                await JobHost.Close(await JobHost.Shown<TalteZa.Modules.Documents.ViewModels.DocumentVM>());

                var recent = new UserActivitiesVM();
                recent.TryRefresh(true);
                var items = ((IEnumerable)recent.Items).Cast<UserActivityItemVM>().ToList();
                recent.FocusedItem = items[0];
                recent.Enter();
                var document = await JobHost.Shown<TalteZa.Modules.Documents.ViewModels.DocumentVM>();
                await JobHost.Close(document);
                recent.FocusedItem = items[1];
                recent.Enter();
                return (items.Select(x => x.DisplayName).ToArray(), (document.Model.Id, (await JobHost.Shown<TalteZa.Modules.CRM.Clients.ViewModels.ClientVM>()).Model.Id));
            });

            Assert.Equal(new[] { "Klient: ALFA" }, listed.Skip(1).Take(1));
            Assert.StartsWith("Dokument: ", listed[0]);
            Assert.Equal((1, 1), reopened);
        }
    }
}
