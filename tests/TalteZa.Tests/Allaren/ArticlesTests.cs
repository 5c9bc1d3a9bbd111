using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren;
using Allaren.Framework;
using Allaren.Links;
using Allaren.Modules.ApplicationShortcuts.UI.ViewModels;
using Allaren.Modules.BatchStatus.UI.ViewModels;
using Allaren.Modules.Warehouses.UI.ViewModels;
using TalteZa.Entities;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // Articles (Allaren half) on an online profile: the Allaren articles list opens the Allaren article card, whose pages show the
    // article (with its features), its prices, its stocks and its photos from the server; a "/page" shortcut opens the Allaren
    // articles page under the shortcut's name, with the shortcut's filter; an article's batch states list its batches from the server and open the article.
    [Collection(nameof(XamFormsTestHost))]
    public class ArticlesTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        /// <summary>
        /// The base constructor does all the setup: it creates its own databases and signs in to
        /// the fixture's server.
        /// </summary>
        public ArticlesTests(ApiServerFixture api) : base(api)
        {
        }

        /// <summary>The app's main window as the link controllers reach it (VendoApp.MainWindow): what it was given to show.</summary>
        private sealed class MainWindow : Xamarin.Forms.Application, IVendoAppMainWindow
        {
            /// <summary>
            /// The tests poll this value until something has been shown.
            /// </summary>
            public object Content { get; private set; }
            public void ShowContent(object content) => Content = content;
            /// <summary>
            /// The reload calls finish at once and do nothing.
            /// </summary>
            public Task ReloadMenu() => Task.CompletedTask;
            public Task ReloadView(bool startPage) => Task.CompletedTask;
        }

        [Fact]
        public void ArticleCard_FromTheArticlesList_ShowsTheArticle_ItsPricesStocksAndPhotos()
        {
            // The work inside Run only gathers values; they are asserted after Run returns, so a
            // failed assertion does not fail inside the job.
            var (general, feature, prices, stocks, photos) = JobHost.Run(async () =>
            {
                var page = await VendoAsyncClassFactory.Create<ArticlesPageVM>();
                // Items is non-generic, so it is cast before the article is picked by its code.
                page.Articles.FocusedItem = ((IEnumerable)page.Articles.Items).Cast<ArticleListItemVM>().First(x => x.Code == "SOK1");
                var refreshed = false;
                page.Articles.Refreshed += (_, _) => refreshed = true; // the list is read again once the card closed
                page.Articles.Enter();
                // Enter opens the card asynchronously; Shown waits for the ArticleVM to appear.
                var card = await JobHost.Shown<ArticleVM>();
                var general = card.General.Code + " " + card.General.NameVL;
                var prices = ((IEnumerable)card.Prices.Items).Cast<ArticlePricesItemVM>().Count();
                var stocks = ((IEnumerable)card.States.Items).Cast<ArticleStatesItemVM>().Count();
                // Each photo is written as name:byte count, so both the file and its size are
                // checked.
                var photos = card.Images.Images.Select(x => x.Name + ":" + (x.Image as byte[])?.Length).ToArray();
                // Closing the card comes first; only then is the list expected to refresh.
                await JobHost.Close(card);
                await JobHost.Until(() => refreshed);
                return (general, card.General.Feature1, prices, stocks, photos);
            });

            Assert.Equal("SOK1 Sok jabłkowy 1 l", general);
            Assert.Equal("Smak: jabłko", feature);
            Assert.Equal(2, prices);
            Assert.Equal(2, stocks);
            Assert.Equal(new[] { "sok.png:70" }, photos);
        }

        [Fact]
        public void BatchStates_OfAnArticle_ListItsBatches_AndEnterOpensTheArticle()
        {
            var (batches, opened) = JobHost.Run(async () =>
            {
                // The list is built directly from its context and is read straight away, without a
                // refresh.
                var list = new BatchsStatusVM(new BatchStatusListContext(2));
                var batches = ((IEnumerable)list.Items).Cast<BatchStatusItemVM>().ToList();
                var refreshed = false;
                list.Refreshed += (_, _) => refreshed = true;
                list.FocusedItem = batches[0];
                // Entering the first batch should open its article's card, as a list of articles
                // would.
                list.Enter();
                var card = await JobHost.Shown<ArticleVM>();
                await JobHost.Close(card);
                await JobHost.Until(() => refreshed);
                // Each batch becomes "code warehouse quantity unit"; the card's model code gives
                // the article that was opened.
                return (batches.Select(x => x.Code + " " + x.Warehouse + " " + x.QuantityUnit).ToArray(), card.Model.Code);
            });

            Assert.Equal(new[] { "P/2024/05 Magazyn główny 60 szt", "P/2024/06 Magazyn pomocniczy 36 szt" }, batches);
            Assert.Equal("SOK1", opened);
        }

        [Fact]
        public void PageLink_OfAShortcut_OpensTheArticlesPage_UnderTheShortcutsName_WithItsFilter()
        {
            var shown = JobHost.Run(async () =>
            {
                var window = new MainWindow();
                // The filter in the address is URI-escaped, so "Group1=2" travels as one query
                // value.
                var shortcut = await VendoAsyncClassFactory.CreateEntityVM<ApplicationShortcutVM, ApplicationShortcut>(
                    new ApplicationShortcut { Address = "vendo://page/Articles?filters=" + Uri.EscapeDataString("Group1=2") });
                shortcut.Name = "Biuro";
                // Saving through the controller's Ok stores the shortcut, which the favourites
                // list then reads.
                await new global::Allaren.Modules.ApplicationShortcuts.UI.Controllers.ApplicationShortcutController().Ok(shortcut);

                var favourites = new ApplicationShortcutsVM();
                // The list reads again so that it includes the shortcut just saved.
                favourites.TryRefresh(true);
                favourites.FocusedItem = ((IEnumerable)favourites.Items).Cast<ApplicationShortcutListItemVM>().First(x => x.DisplayName == "Biuro");
                favourites.Enter();
                // Enter on the shortcut follows its link; the page shows up in the window some
                // time later, so the test waits for it.
                await JobHost.Until(() => window.Content != null);
                return (ArticlesPageVM)window.Content;
            });

            // The shown page takes the shortcut's name as its extra caption. Its filter is not
            // saved automatically, its name ends with the shortcut's id, and Group1 is 2, as in
            // the address.
            Assert.Equal("Biuro", shown.AdditionalCaption);
            Assert.False(shown.Articles.Filter.AutoSave);
            Assert.EndsWith("_shortcutid=" + shown.RelatedApplicationShortcutId, shown.Articles.Filter.FilterName);
            Assert.Equal(2, ((global::Allaren.Modules.Warehouses.Data.Models.ArticleListFilter)shown.Articles.Filter.Filter).Group1);
        }

        [Fact]
        public void PageLink_WithoutAShortcut_OpensTheArticlesPage()
        {
            var shown = JobHost.Run(async () =>
            {
                var window = new MainWindow();
                // Resolve gives back an action, and calling it opens the page.
                await ApplicationLinkManager.Resolve("vendo://page/Articles")();
                return window.Content;
            });

            Assert.IsType<ArticlesPageVM>(shown);
        }

        // A link to a controller's method that takes no parameters (the chat's Show) resolves to its action.
        [Fact]
        public void Link_ToAMethodWithoutParameters_Resolves()
        {
            // Only resolving is checked here; the action is not run.
            Assert.NotNull(ApplicationLinkManager.Resolve("talteza://chat/show"));
        }

        // The app shows a record card as tabs of its pages (RecordVM.Pages); the HTML description field has its own view.
        private class CardApplication : ELMEVEX.UI.XamForms.App.XamApplication
        {
            /// <summary>
            /// Components are taken from the test assembly, and the start page is the test
            /// HomeWindow.
            /// </summary>
            public CardApplication() : base(new ELMEVEX.ComponentModel.Composition.ExportComponentManager(typeof(XamFormsTestHost).Assembly)) { }
            protected override ELMEVEX.App.Windows.AppWindowIdentity GetStartAppPageDefinition()
                => WindowsProvider.GetIdentities().Single(x => x.Definition is TalteZa.Tests.XamForms.XamApplicationTests.HomeWindow);
        }

        [Fact]
        public void ArticleCard_IsShownAsTheTabsOfItsPages()
        {
            var (tabs, errors) = XamFormsTestHost.Current.Run(async () =>
            {
                // The article is read on a worker thread, away from the host's UI thread.
                var article = await Task.Run(() => TalteZa.Data.UnitOfWork.Instance.ArticleRepository.Get(2));
                var card = await VendoAsyncClassFactory.CreateEntityVM<ArticleVM, Article>(article);
                var app = new CardApplication();
                app.NavigateToStartupPage();
                app.Navigate(card);
                // Walks an element and all its logical descendants, depth first.
                static IEnumerable<Xamarin.Forms.Element> Tree(Xamarin.Forms.Element e) => new[] { e }.Concat(((Xamarin.Forms.IElementController)e).LogicalChildren.SelectMany(Tree));
                // The card ends up inside MasterDetail, then the Detail navigation page, then its
                // current page; the test waits until a TabbedPage appears there.
                var page = await XamFormsTestHost.WaitFor(() => Tree(((Xamarin.Forms.NavigationPage)((Xamarin.Forms.MasterDetailPage)app.MainPage).Detail).CurrentPage).OfType<Xamarin.Forms.TabbedPage>().FirstOrDefault());
                // Labels starting "Error occurred" count as pages that failed to build.
                var errors = Tree(page).OfType<Xamarin.Forms.Label>().Select(x => x.Text).Where(x => x?.StartsWith("Error occurred") == true).ToArray();
                return (page.Children.Select(x => x.Title).ToArray(), errors);
            });

            // The card has exactly five tabs, in this order, and none of them shows an error.
            Assert.Equal(new[] { "Dane", "Ceny", "Stany", "Zdjęcia", "Pliki" }, tabs);
            Assert.Empty(errors);
        }
    }
}
