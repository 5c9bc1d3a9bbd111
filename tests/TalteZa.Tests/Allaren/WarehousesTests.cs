/*
 * Drives Allaren's warehouse view models on the Forms test host over the example profile's data
 * and checks article codes, lookup items, and price and stock lines through their display strings.
 * Each test does its work inside JobHost.Run or XamFormsTestHost.Current.Run and asserts on the
 * returned values after that run ends. The profile is created with each test instance and disposed
 * after it.
 */
using System;
using System.Collections;
using System.Linq;
using Allaren.Framework;
using Allaren.Modules.Warehouses.UI.ViewModels;
using TalteZa.Entities;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // Warehouses (Allaren half) on the example profile: the articles page lists the articles (filtered by the list's filter) and opens an article's card, an
    // article card's prices and stocks pages list the article's prices per price group and its stock per warehouse, through the
    // TalteZa repositories the Allaren unit of work hands out; the article kinds a document's article list offers.
    [Collection(nameof(XamFormsTestHost))]
    public class WarehousesTests : IDisposable
    {
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void ArticlesPage_ListsTheArticles_ItsFilterNarrowsThem_AndEnterOpensTheArticlesCard()
        {
            var (all, ofGroup, opened) = JobHost.Run(async () =>
            {
                var page = await VendoAsyncClassFactory.Create<ArticlesPageVM>();
                var all = Codes(page);
                ((global::Allaren.Modules.Warehouses.Data.Models.ArticleListFilter)page.Articles.Filter.Filter).Group1 = 1;
                // TryRefresh(true) reloads the list after the filter's Group1 is set to 1, so the
                // second Codes call reads the narrowed list rather than the first one.
                page.Articles.TryRefresh(true);
                var ofGroup = Codes(page);

                // The first item of the narrowed list is focused, so Enter opens KAWA-1KG's card,
                // the code asserted below.
                page.Articles.FocusedItem = ((IEnumerable)page.Articles.Items).Cast<ArticleListItemVM>().First();
                page.Articles.Enter();
                var card = await JobHost.Shown<ArticleVM>(); // the Allaren card
                await JobHost.Close(card);
                return (all, ofGroup, card.Model.Code);
            });

            Assert.Equal(new[] { "CZEK-100", "DOSTAWA", "KAWA-1KG", "SOK-JAB-1", "WODA-05" }, all);
            Assert.Equal(new[] { "KAWA-1KG", "WODA-05" }, ofGroup);
            Assert.Equal("KAWA-1KG", opened);
        }

        /// <summary>
        /// Reads the codes in the list's own order, so the asserts fix that order as well as the
        /// contents.
        /// </summary>
        private static string[] Codes(ArticlesPageVM page) => ((IEnumerable)page.Articles.Items).Cast<ArticleListItemVM>().Select(x => x.Code).ToArray();

        [Fact]
        public void ArticleKinds_OfferedForADocument_AreTheKindsTheDocumentTakes()
        {
            // Two lookups are built, one with no document kind (null) and one for
            // InterWarehouseShift. Item1 and Item2 hold their items as strings, in lookup order.
            var kinds = XamFormsTestHost.Current.Run(() => System.Threading.Tasks.Task.FromResult(
                (new ArticleKindsLookup(null).Items.Select(x => x.ToString()).ToList(), new ArticleKindsLookup(EDocumentKind.InterWarehouseShift).Items.Select(x => x.ToString()).ToList())));

            Assert.Equal(new[] { "Towar", "Usługa", "Koszt", "Czynność", "Bilet", "Rozmiarówka", "TK", "Zestaw" }, kinds.Item1);
            Assert.Equal(new[] { "Towar" }, kinds.Item2);
        }

        [Fact]
        public void ArticlePages_ListThePricesAndStocksOfTheArticle()
        {
            var (prices, stocks) = XamFormsTestHost.Current.Run(() =>
            {
                // Both view models get a delegate returning the article id 4, and their Items are
                // read right after construction, so the test expects them filled by then.
                var prices = ((IEnumerable)new ArticlePricesVM(() => 4).Items).Cast<ArticlePricesItemVM>();
                var stocks = ((IEnumerable)new ArticleStatesVM(() => 4).Items).Cast<ArticleStatesItemVM>();
                // Price lines join net and gross in the price's currency with a slash. Stock lines
                // join the warehouse code with its quantity in the real unit and in the trader
                // unit.
                return System.Threading.Tasks.Task.FromResult((
                    prices.Select(x => x.NetPriceCurrency + " / " + x.GrossPriceCurrency).ToList(),
                    stocks.Select(x => x.Code + ": " + x.QuantityRealUnit + ", " + x.QuantityTraderUnit).ToList()));
            });

            // Three price lines are expected for article 4, one per price group, the third in EUR.
            Assert.Equal(new[] { "69.90 PLN / 85.98 PLN", "60.00 PLN / 73.80 PLN", "14.00 EUR / 17.22 EUR" }, prices);
            Assert.Equal(new[] { "Magazyn główny: 12.5 kg, 10 kg" }, stocks);
        }
    }
}
