using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using TalteZa.Data;
using TalteZa.Data.Integration;
using TalteZa.Models.Articles;
using TalteZa.Modules.Articles.Controllers;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // Articles on an online profile: the list's Add (a kind, then the card: code, name, unit, sale VAT rate, Ok) adds
    // an article to the server; the list's search finds it by its code, its card reads what was entered, and a name changed there is kept; a file added on an article's Pliki tab is listed there;
    // the groups: group I lists the server's goods groups, group II its service groups, a card shows and keeps its group, and the list's filter by a group lists that group's articles.
    // Apply then Ok stores a new article once (the server answers its request id again with its first answer); the next new one is another.
    // Offline, the list shows the articles' default prices and their stocks, and an article's card synchronizes it and stays on it.
    [Collection(nameof(XamFormsTestHost))]
    public class ArticleOnlineJobTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public ArticleOnlineJobTests(ApiServerFixture api) : base(api)
        {
        }

        // the card of the article the list's search finds by its code
        private static async Task<ArticleVM> Found(string code)
        {
            var list = new ArticlesPageVM().Articles;
            list.SearchFilter = code;
            list.FocusedItem = ((IEnumerable)list.Items).Cast<ArticlesItemVM>().Single(x => x.Code == code);
            list.Enter();
            return await JobHost.Shown<ArticleVM>();
        }

        [Fact]
        public void Article_AddedThroughTheList_IsFoundByItsCode_AndItsNameChangeIsKept()
        {
            var (read, renamed) = JobHost.Run(async () =>
            {
                var page = new ArticlesPageVM();
                new ArticlesPageController().Add(page);
                var kinds = await JobHost.Shown<ArticleKindsForCreateVM>();
                kinds.FocusedRow = kinds.Items.First(); // Towar
                await JobHost.Ok(kinds);
                var card = await JobHost.Shown<ArticleVM>();
                (card.General.Code, card.General.Name, card.General.UnitId, card.General.UseDefaultVatSell, card.General.VatSell) = ("NOWY-1", "Nowy towar", 2, false, 8m);
                await JobHost.Ok(card);
                card = await Found("NOWY-1");
                var read = $"{card.General.Name} {card.General.UnitCode} {card.General.VatSell:0.##}";
                card.General.Name = "Nowy towar zmieniony";
                await JobHost.Ok(card);
                card = await Found("NOWY-1");
                await JobHost.Close(card);
                return (read, card.General.Name);
            });

            Assert.Equal("Nowy towar kg 8", read);
            Assert.Equal("Nowy towar zmieniony", renamed);
        }

        [Fact]
        public void Article_SavedWithApplyThenOk_IsStoredOnce()
        {
            var rows = JobHost.Run(async () =>
            {
                foreach (var code in new[] { "APPLY-1", "APPLY-2" })
                {
                    new ArticlesPageController().Add(new ArticlesPageVM());
                    var kinds = await JobHost.Shown<ArticleKindsForCreateVM>();
                    kinds.FocusedRow = kinds.Items.First(); // Towar
                    await JobHost.Ok(kinds);
                    var card = await JobHost.Shown<ArticleVM>();
                    (card.General.Code, card.General.Name) = (code, "Towar " + code);
                    await UIManager.ExecuteAsync(card, UICommand.Apply());
                    await JobHost.Ok(card);
                }
                var list = new ArticlesPageVM().Articles;
                list.SearchFilter = "APPLY-";
                return ((IEnumerable)list.Items).Cast<ArticlesItemVM>().Select(x => $"{x.Code} {x.Name}").ToArray();
            });

            Assert.Equal(new[] { "APPLY-1 Towar APPLY-1", "APPLY-2 Towar APPLY-2" }, rows.OrderBy(x => x));
        }

        // The group pickers list the goods groups (group I) and the service groups (group II, none in the data) by their codes;
        // the list filtered by the drinks group lists its articles; WODA05's card shows its group, and one picked there is kept.
        [Fact]
        public void ArticleGroups_AreListedByTheirCodes_FilterTheList_AndAPickedOneIsKept()
        {
            var (groups, services, filtered, shown, kept) = JobHost.Run(async () =>
            {
                var groups = DbDictionaries.GetArticleGroupsI();
                var list = new ArticlesPageVM().Articles;
                ((ArticleListFilter)list.Filter.Filter).Group1 = groups.Single(x => x.Name == "NAPOJE").Id;
                list.Refresh();
                var filtered = string.Join(" ", ((IEnumerable)list.Items).Cast<ArticlesItemVM>().Select(x => x.Code).OrderBy(x => x));
                var card = await Found("WODA05");
                var shown = DbDictionaries.GetArticleGroupI(card.General.Group1.GetValueOrDefault())?.Name;
                card.General.Group1 = groups.Single(x => x.Name == "BIUROWE").Id;
                await JobHost.Ok(card);
                card = await Found("WODA05");
                await JobHost.Close(card);
                return (string.Join(" ", groups.Select(x => x.Name).OrderBy(x => x)), DbDictionaries.GetArticleGroupsII().Count, filtered, shown,
                    DbDictionaries.GetArticleGroupI(card.General.Group1.GetValueOrDefault())?.Name);
            });

            Assert.Equal("BIUROWE NAPOJE", groups);
            Assert.Equal(0, services);
            Assert.Equal("SOK1 WODA05", filtered);
            Assert.Equal("NAPOJE", shown);
            Assert.Equal("BIUROWE", kept);
        }

        // A file added on SOK1's Pliki tab is sent to the server and listed there, also once the card is opened again.
        [Fact]
        public void File_AddedOnTheFilesTab_IsListedThere()
        {
            var files = JobHost.Run(() => ArticleJobTests.FilesAddedOnTheFilesTab(() => Found("SOK1")));

            Assert.EndsWith("notatka.txt", Assert.Single(files));
        }

        // The Pliki tab of a new article, not saved yet, lists no files (the list read the article's empty id and threw).
        [Fact]
        public void FilesTab_OfANewArticle_ListsNoFiles()
        {
            var count = JobHost.Run(async () =>
            {
                new ArticlesPageController().Add(new ArticlesPageVM());
                var kinds = await JobHost.Shown<ArticleKindsForCreateVM>();
                kinds.FocusedRow = kinds.Items.First(); // Towar
                await JobHost.Ok(kinds);
                var card = await JobHost.Shown<ArticleVM>();
                card.GroupTabsActiveTab = nameof(ArticleVM.GroupAttachmentsAndFiles);
                var count = card.AttachmentsAndObjectFiles.Count;
                await JobHost.Close(card);
                return count;
            });

            Assert.Equal(0, count);
        }

        // Offline on the synchronized profile, the list (for no client) shows each article's default price, as the online list
        // shows its price in the list's price group (WODA05 1.20 PLN), and the stock of a good (RODZAJ_TOWAR, whose stock counts).
        [Fact]
        public void ArticlesList_Offline_ShowsTheDefaultPricesAndTheStocks()
        {
            var rows = JobHost.Run(async () =>
            {
                TalteZa.AppContext.SetOfflineMode();
                await VendoSynchronizer.CreateSynchronizePlan(true).ExecuteAsync();
                await JobHost.Until(() => !VendoSynchronizer.SynchronizationInProgress);
                return ((IEnumerable)new ArticlesPageVM().Articles.Items).Cast<ArticlesItemVM>().Select(x => $"{x.Code} {x.QuantityUnit} {x.PriceCurrency}").ToArray();
            });

            Assert.Contains("WODA05 240 szt 1.20 PLN", rows);
            Assert.Contains("PAP-A4 35 opak 18.90 PLN", rows);
        }

        // Offline on the synchronized profile, the Synchronize of SOK1's card reads SOK1 back (the server's answer lists all
        // articles, WODA05 first) and the card shows it.
        [Fact]
        public void Synchronize_OnAnArticlesCard_KeepsItsArticle()
        {
            var code = JobHost.Run(async () =>
            {
                TalteZa.AppContext.SetOfflineMode();
                await VendoSynchronizer.CreateSynchronizePlan(true).ExecuteAsync();
                await JobHost.Until(() => !VendoSynchronizer.SynchronizationInProgress);
                var card = await Found("SOK1");
                var read = card.Model;
                await UIManager.ExecuteAsync(card, UICommand.Link(nameof(ArticleController.Synchronize)));
                await JobHost.Until(() => card.Model != read);
                await JobHost.Close(card);
                return card.Model.Code;
            });

            Assert.Equal("SOK1", code);
        }
    }
}
