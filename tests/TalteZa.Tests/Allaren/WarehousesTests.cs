using System;
using System.Collections;
using System.Linq;
using Allaren.Modules.Warehouses.UI.ViewModels;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // Warehouses (Allaren half) on the example profile: an article card's prices and stocks pages list the article's prices per
    // price group and its stock per warehouse, through the TalteZa repositories the Allaren unit of work hands out.
    [Collection(nameof(XamFormsTestHost))]
    public class WarehousesTests : IDisposable
    {
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void ArticlePages_ListThePricesAndStocksOfTheArticle()
        {
            var (prices, stocks) = XamFormsTestHost.Current.Run(() =>
            {
                var prices = ((IEnumerable)new ArticlePricesVM(() => 4).Items).Cast<ArticlePricesItemVM>();
                var stocks = ((IEnumerable)new ArticleStatesVM(() => 4).Items).Cast<ArticleStatesItemVM>();
                return System.Threading.Tasks.Task.FromResult((
                    prices.Select(x => x.NetPriceCurrency + " / " + x.GrossPriceCurrency).ToList(),
                    stocks.Select(x => x.Code + ": " + x.QuantityRealUnit + ", " + x.QuantityTraderUnit).ToList()));
            });

            Assert.Equal(new[] { "69.90 PLN / 85.98 PLN", "60.00 PLN / 73.80 PLN", "14.00 EUR / 17.22 EUR" }, prices);
            Assert.Equal(new[] { "Magazyn główny: 12.5 kg, 10 kg" }, stocks);
        }
    }
}
