/*
 * Answers questions about an IDiscount's scope from which of its ids are set: article, articles
 * group, client, clients group, macro unit or campaign-only. It packs those answers into a
 * bit-flag priority score that DiscountContainer uses when ordering competing discounts.
 */
using Zalledor.Algorithms.Prices.Models;

namespace Zalledor.Algorithms.Prices.Extensions
{
    public static class DiscountExtensions
    {
        /// <summary>
        /// Each flag is a distinct power of two, so any flag outweighs every lower flag combined:
        /// 16 exceeds 8+4+2+1 = 15, and 32 exceeds 31.
        /// </summary>
        internal const int ForClientsGroupFlag = 1;
        internal const int ForClientFlag = 2;
        internal const int OnlyForMarketingCampaignClientsFlag = 4;
        internal const int ForArticlesGroupFlag = 8;
        internal const int ForArticleFlag = 16;
        internal const int PromotionFlag = 32;

        public static bool IsForArticle(this IDiscount discount)
        {
            return discount.ArticleId != null;
        }

        public static bool IsForArticlesGroup(this IDiscount discount)
        {
            return discount.ArticlesGroupId != null;
        }

        public static bool IsForClient(this IDiscount discount)
        {
            return discount.ClientId != null;
        }

        public static bool IsForClientsGroup(this IDiscount discount)
        {
            return discount.ClientsGroupId != null;
        }

        public static bool IsDiscountType(this IDiscount discount, DiscountType discountType)
        {
            return discount.DiscountType == discountType;
        }

        public static bool IsDiscountUsageType(this IDiscount discount, DiscountUsageType discountUsageType)
        {
            return discount.DiscountUsageType == discountUsageType;
        }

        public static bool HasMacroMultiplier(this IDiscount discount)
        {
            return discount.MacroUnitId != null;
        }

        /// <summary>
        /// Both a campaign id and the discount's own campaign-only switch are needed; the switch
        /// alone, with no campaign id, yields false.
        /// </summary>
        public static bool IsOnlyForMarketingCampaignClients(this IDiscount discount)
        {
            return discount.MarketingCampaignId != null && discount.IsOnlyForMarketingCampaignClients;
        }

        /// <summary>
        /// ORs in one flag per matching predicate. Example: a promotion bound to one article and
        /// one client scores 32 | 16 | 2 = 50. An articles-group and clients-group discount scores
        /// 8 | 1 = 9, so the first ranks higher in any numeric comparison.
        /// </summary>
        internal static int GetPriority(this IDiscount discount)
        {
            int result = 0;
            if (discount.IsForClientsGroup())
            {
                result |= ForClientsGroupFlag;
            }

            if (discount.IsForClient())
            {
                result |= ForClientFlag;
            }

            if (discount.IsOnlyForMarketingCampaignClients())
            {
                result |= OnlyForMarketingCampaignClientsFlag;
            }

            if (discount.IsForArticlesGroup())
            {
                result |= ForArticlesGroupFlag;
            }

            if (discount.IsForArticle())
            {
                result |= ForArticleFlag;
            }

            if (discount.IsPromotion)
            {
                result |= PromotionFlag;
            }

            return result;
        }
    }
}
