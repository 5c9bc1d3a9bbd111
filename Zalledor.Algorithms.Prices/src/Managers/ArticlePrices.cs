/*
 * Indexes an article's prices by price group and resolves a requested group to a single price. The
 * special client-default group is mapped to the helper's group, and the special article-default
 * group is mapped to the price flagged as the article's default; groups without a price yield
 * null.
 */
using Zalledor.Algorithms.Prices.Helpers;
using Zalledor.Algorithms.Prices.Models;
using System.Collections.Generic;
using System.Linq;

namespace Zalledor.Algorithms.Prices.Managers
{
    internal class ArticlePrices
    {
        public ArticlePrices(
            int articleId,
            IEnumerable<IPrice> prices,
            IPriceListGeneratorHelper priceListGeneratorHelper)
        {
            ArticleId = articleId;
            // ToDictionary throws if two prices share a PricesGroupId, so each group holds at most
            // one price.
            Prices = prices.ToDictionary(x => x.PricesGroupId, y => y);
            PriceListGeneratorHelper = priceListGeneratorHelper;
        }

        public int ArticleId { get; }

        private Dictionary<int, IPrice> Prices { get; }

        private IPriceListGeneratorHelper PriceListGeneratorHelper { get; }

        public IPrice? GetPriceFromPricesGroup(int priceGroupId)
        {
            // Client default is resolved first, so if the helper's group is itself the
            // article-default value, the next check still routes to the flagged price.
            if (priceGroupId == (int)SpecialPriceGroup.ClientDefault)
                priceGroupId = PriceListGeneratorHelper.ClientDefaultPriceGroup;

            if (priceGroupId == (int)SpecialPriceGroup.ArticleDefault)
                return GetArticleDefaultPrice();

            return Prices.TryGetValue(priceGroupId, out IPrice result)
                ? result
                : null;
        }

        /// <summary>
        /// Returns the first flagged price the dictionary enumerates, or null when none is flagged.
        /// </summary>
        public IPrice? GetArticleDefaultPrice()
            => Prices.Where(x => x.Value.IsArticleDefault)
                     .Select(x => x.Value)
                     .FirstOrDefault();
    }
}
