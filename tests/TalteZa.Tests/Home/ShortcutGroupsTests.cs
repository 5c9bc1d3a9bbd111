using System;
using System.Collections;
using System.Linq;
using Allaren.Framework;
using Allaren.Modules.ApplicationShortcuts.UI.Controllers;
using Allaren.Modules.ApplicationShortcuts.UI.ViewModels;
using TalteZa.Entities;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Home
{
    // Shortcut tile groups (online profile: the groups and tiles live on the server): a group added in its card (Edit Groups,
    // Add, Ok) is listed among the groups and offered by a tile card's Group lookup (which shows it by name), and a tile saved with that group in its card is on the favourites in that group.
    [Collection(nameof(XamFormsTestHost))]
    public class ShortcutGroupsTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public ShortcutGroupsTests(ApiServerFixture api) : base(api)
        {
        }

        [Fact]
        public void GroupAddedInItsCard_IsListed_AndATileSavedWithIt_IsInThatGroup()
        {
            var (groups, offered, shown, groupId, tileGroup) = JobHost.Run(async () =>
            {
                var group = await VendoAsyncClassFactory.CreateEntityVM<ApplicationShortcutGroupVM, ApplicationShortcutGroup>(new ApplicationShortcutGroup());
                group.Name = "Sprzedaż";
                await new ApplicationShortcutGroupController().Ok(group);
                var list = new ApplicationShortcutsGroupsVM();
                list.TryRefresh(true);
                var listed = ((IEnumerable)list.Items).Cast<ApplicationShortcutGroupListItemVM>().ToList();
                var id = listed.Single(x => x.DisplayName == "Sprzedaż").Id;

                var tile = await VendoAsyncClassFactory.CreateEntityVM<ApplicationShortcutVM, ApplicationShortcut>(new ApplicationShortcut { Address = "talteza://create/shownew?type=8" });
                // the card's Group lookup: the list a tap on it opens holds the groups
                var attribute = (global::Allaren.UI.Attributes.VendoUIListLookupAttribute)Attribute.GetCustomAttribute(typeof(ApplicationShortcutVM).GetProperty(nameof(ApplicationShortcutVM.Group)), typeof(global::Allaren.UI.Attributes.VendoUIListLookupAttribute));
                var lookup = (global::Allaren.UI.ViewModels.ListVM)attribute.GetDataSource();
                lookup.TryRefresh(true);
                var offered = ((IEnumerable)lookup.Items).Cast<global::Allaren.UI.ViewModels.ListItemVM>().Select(x => x.DisplayName).ToArray();
                tile.Name = "Nowa faktura";
                tile.Group = id;
                // the field shows the chosen group by its name (the lookup's item for the key)
                var shown = attribute.GetItemLookup().Lookup(new object[] { id }).Single().ToString();
                await new global::Allaren.Modules.ApplicationShortcuts.UI.Controllers.ApplicationShortcutController().Ok(tile);

                var favourites = new ApplicationShortcutsVM();
                favourites.TryRefresh(true);
                var saved = ((IEnumerable)favourites.Items).Cast<ApplicationShortcutListItemVM>().Single(x => x.DisplayName == "Nowa faktura");
                return (listed.Select(x => x.DisplayName).ToArray(), offered, shown, id, (saved.Model.GroupId, saved.Group));
            });

            Assert.Contains("Sprzedaż", groups);
            Assert.Contains("Sprzedaż", offered);
            Assert.Equal("Sprzedaż", shown);
            Assert.Equal((groupId, "Sprzedaż"), tileGroup);
        }
    }
}
