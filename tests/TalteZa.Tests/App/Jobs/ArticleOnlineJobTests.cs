using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using TalteZa.Data.Integration;
using TalteZa.Modules.Articles.Controllers;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // Articles on an online profile: the list's Add (a kind, then the card: code, name, unit, sale VAT rate, Ok) adds
    // an article to the server; the list's search finds it by its code, its card reads what was entered, and a name changed there is kept; a file added on an article's Pliki tab is listed there; offline, an article's card
    // synchronizes it and stays on it.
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

        // A file added on SOK1's Pliki tab is sent to the server and listed there, also once the card is opened again.
        [Fact]
        public void File_AddedOnTheFilesTab_IsListedThere()
        {
            var files = JobHost.Run(() => ArticleJobTests.FilesAddedOnTheFilesTab(() => Found("SOK1")));

            Assert.EndsWith("notatka.txt", Assert.Single(files));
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
