using System;
using System.Collections;
using System.Linq;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Logic;
using Allaren.Modules.ApplicationShortcuts.UI.ViewModels;
using FenraNix.UI;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // Shortcuts (Allaren half) on an online profile (the shortcuts live on the server): the predefined shortcuts offer "Dodaj dokument";
    // the one chosen, named in the Allaren shortcut card and saved by its Ok, is listed on the favourites screen.
    [Collection(nameof(XamFormsTestHost))]
    public class ShortcutsTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public ShortcutsTests(ApiServerFixture api) : base(api)
        {
        }

        [Fact]
        public void PredefinedShortcut_IsOffered_AndOnceSavedInItsCard_IsShownOnTheFavourites()
        {
            var (offered, card, shown) = JobHost.Run(async () =>
            {
                var predefined = await VendoAsyncClassFactory.Create<PredefinedShortcutsVM>();
                predefined.TryRefresh(true);
                var offered = ((IEnumerable)predefined.Items).Cast<PredefinedShortcutDefinitionListItemVM>().ToList();
                var addDocument = offered.First(x => x.Name == "Dodaj dokument");

                var card = await VendoAsyncClassFactory.CreateEntityVM<ApplicationShortcutVM, ApplicationShortcut>(new ApplicationShortcut { Address = addDocument.Address });
                card.Name = "Nowy dokument";
                await new global::Allaren.Modules.ApplicationShortcuts.UI.Controllers.ApplicationShortcutController().Ok(card); // the card's Ok

                var favourites = new ApplicationShortcutsVM();
                favourites.TryRefresh(true);
                var shown = ((IEnumerable)favourites.Items).Cast<ApplicationShortcutListItemVM>().Select(x => x.DisplayName).ToArray();
                return (offered.Select(x => x.Name).ToArray(), card, shown);
            });

            Assert.Contains("Dodaj zdarzenie", offered);
            Assert.True(card.Model.IsCreated());
            Assert.Contains("Nowy dokument", shown);
        }
    }
}
