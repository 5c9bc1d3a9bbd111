using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using TalteZa.Modules.Articles.Controllers;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // Articles on an online profile: the list's Add (a kind, then the card: code, name, unit, sale VAT rate, Ok) adds
    // an article to the server; the list's search finds it by its code, its card reads what was entered, and a name changed there is kept; a file added on an article's Pliki tab is listed there.
    // Apply then Ok stores a new article once (the server answers its request id again with its first answer); the next new one is another.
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

        // A file added on SOK1's Pliki tab is sent to the server and listed there, also once the card is opened again.
        [Fact]
        public void File_AddedOnTheFilesTab_IsListedThere()
        {
            var files = JobHost.Run(() => ArticleJobTests.FilesAddedOnTheFilesTab(() => Found("SOK1")));

            Assert.EndsWith("notatka.txt", Assert.Single(files));
        }
    }
}
