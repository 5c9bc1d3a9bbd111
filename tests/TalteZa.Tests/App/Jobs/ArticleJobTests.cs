using System;
using System.Collections;
using System.Linq;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // Articles on the example profile: the article list's rows show their EANs (the example's settings show them); its Enter on an article opens its card (CardManager), whose Prices
    // and States tabs list the article's price groups and its stocks per warehouse.
    [Collection(nameof(XamFormsTestHost))]
    public class ArticleJobTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void ArticleCard_OpenedFromTheList_ListsItsPricesAndStocks()
        {
            var (card, ean) = JobHost.Run(async () =>
            {
                var list = new ArticlesPageVM().Articles;
                var row = ((IEnumerable)list.Items).Cast<ArticlesItemVM>().Single(x => x.Id == 4);
                list.FocusedItem = row;
                list.Enter();
                return (await JobHost.Shown<ArticleVM>(), row.EAN);
            });

            var prices = ((IEnumerable)card.Prices.Items).Cast<ArticlePricesItemVM>().Select(x => x.Code + " " + x.NetPriceCurrency + " " + x.GrossPriceCurrency);
            var stocks = ((IEnumerable)card.States.Items).Cast<ArticleStatesItemVM>().Select(x => x.Code + " " + x.QuantityRealUnit + " " + x.QuantityTraderUnit);

            Assert.Equal("KAWA-1KG", card.Model.Code);
            Assert.Equal(card.Model.Ean, ean); // the list's EAN column, as the card has it
            Assert.True(card.PricesCanRead);
            Assert.Equal(new[] { "Detaliczna 69.90 PLN 85.98 PLN", "Hurtowa 60.00 PLN 73.80 PLN", "Specjalna 14.00 EUR 17.22 EUR" }, prices);
            Assert.Equal(new[] { "Magazyn główny 12.5 kg 10 kg" }, stocks);
        }
    }
}
