/*
 * Wraps an IDiscount together with the price-list helper, forwarding most IDiscount members and
 * adjusting a few. MinimalAmount drops to zero when by-amount pricing is off for the usage type,
 * and the macro-unit members fall back to 1/1 or to the plain macro unit. CompareTo ranks
 * competing discounts by level, scope flags, group hierarchy, validity dates, minimal amount and
 * id. CanApplyForArticle and IsSimilarButBetterForArticle test a discount against one article and
 * amount. Equality and hashing use DiscountId alone.
 */
using Zalledor.Algorithms.Prices.Extensions;
using Zalledor.Algorithms.Prices.Models;
using System;
using System.Diagnostics;

namespace Zalledor.Algorithms.Prices.Helpers
{
    [DebuggerDisplay("ID: {DiscountObject.DiscountId}, Towar: {DiscountObject.ArticleId}, GrupaTowarow: {DiscountObject.ArticlesGroupId}")]
    internal class DiscountContainer : IComparable<DiscountContainer>, IDiscount
    {
        internal DiscountContainer(IDiscount discountObject, IPriceListGeneratorHelper priceListGeneratorHelper)
        {
            DiscountObject = discountObject;
            PriceListGeneratorHelper = priceListGeneratorHelper;
        }

        private IDiscount DiscountObject { get; }
        private IPriceListGeneratorHelper PriceListGeneratorHelper { get; }

        /// <summary>
        /// Negates CompareToInternal, so ascending sorting puts first the discount that method
        /// rates higher. Traced through its steps: lower Level first, then a higher GetPriority
        /// score, earlier ValidThru, later ValidFrom, the preferred minimal amount, and finally the
        /// larger DiscountId; group hierarchy can decide between the score steps.
        /// </summary>
        public int CompareTo(DiscountContainer other)
        {
            return -CompareToInternal(other);
        }

        /// <summary>
        /// Hash and equality follow DiscountId alone, matching CompareToInternal's zero for equal
        /// ids, so two wrappers of one discount count as duplicates.
        /// </summary>
        public override int GetHashCode()
        {
            return DiscountId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var x = obj as DiscountContainer;
            return (x != null) && (x.DiscountId == DiscountId);
        }

        private int CompareToInternal(DiscountContainer other)
        {
            IDiscount x = this;
            IDiscount y = other;

            if (x.DiscountId == y.DiscountId)
            {
                return 0;
            }

            int value = ((int)x.Level) - ((int)y.Level);
            if (value != 0)
            {
                return (value >= 0) ? -1 : 1;
            }

            int priorityX = x.GetPriority();
            int priorityY = y.GetPriority();

            // CN / GT
            int mask = DiscountExtensions.ForArticlesGroupFlag | DiscountExtensions.ForArticleFlag | DiscountExtensions.PromotionFlag;
            // Group hierarchy is consulted only when both discounts share the article,
            // articles-group and promotion flags and x is group-bound. Equal masked flags then
            // mean y.ArticlesGroupId also has a value. Client flags are not yet compared here, so
            // the group order can decide before client scope does.
            if ((priorityX & mask) == (priorityY & mask) && x.IsForArticlesGroup())
            {
                int xArticlesGroupId = x.ArticlesGroupId.Value;
                int yArticlesGroupId = y.ArticlesGroupId.Value;
                int cmp = PriceListGeneratorHelper.CompareArticlesGroups(xArticlesGroupId, yArticlesGroupId);
                if (cmp > 0)
                {
                    return -1;
                }

                if (cmp < 0)
                {
                    return 1;
                }
            }

            // CN / KG
            mask |= DiscountExtensions.OnlyForMarketingCampaignClientsFlag | DiscountExtensions.ForClientFlag | DiscountExtensions.ForClientsGroupFlag;
            // The mask now covers all six flags, so this branch needs identical priority scores
            // and again implies that y has a ClientsGroupId.
            if ((priorityX & mask) == (priorityY & mask) && x.IsForClientsGroup())
            {
                int xClientsGroupId = x.ClientsGroupId.Value;
                int yClientsGroupId = y.ClientsGroupId.Value;
                int cmp = PriceListGeneratorHelper.CompareClientsGroups(xClientsGroupId, yClientsGroupId);
                if (cmp > 0)
                {
                    return -1;
                }

                if (cmp < 0)
                {
                    return 1;
                }
            }

            // A higher score gives a positive result here, which CompareTo turns into sorting
            // first; for example, scores 18 and 9 give 9.
            if (priorityX != priorityY)
            {
                return priorityX - priorityY;
            }

            // ValidThru
            value = x.ValidThru.CompareTo(y.ValidThru);
            if (value != 0)
            {
                return (value >= 0) ? -1 : 1;
            }

            // ValidFrom
            value = x.ValidFrom.CompareTo(y.ValidFrom);
            if (value != 0)
            {
                return (value <= 0) ? -1 : 1;
            }

            // With by-amount pricing the larger threshold is preferred; otherwise the smaller raw
            // MinimalAmount of the wrapped discounts is preferred.
            if (x.MinimalAmount != y.MinimalAmount)
            {
                if (PriceListGeneratorHelper.IsPricesByAmountOptionUsed(x.DiscountUsageType))
                {
                    return x.MinimalAmount > y.MinimalAmount ? 1 : -1;
                }
                else
                {
                    return (DiscountObject.MinimalAmount < other.DiscountObject.MinimalAmount) ? 1 : -1;
                }
            }

            return (x.DiscountId - y.DiscountId);
        }

        /// <summary>
        /// True only when both discounts are bound to single articles, this one to articeId and the
        /// other to a different article, with equal MinimalAmount and Level, and this one can apply
        /// to articeId at amountF. A null other returns false.
        /// </summary>
        internal bool IsSimilarButBetterForArticle(int articeId, decimal amountF, DiscountContainer otherDiscount)
        {
            if (otherDiscount == null)
            {
                return false;
            }

            if (!this.IsForArticle() || !otherDiscount.IsForArticle())
            {
                return false;
            }

            if (this.ArticleId != articeId)
            {
                return false;
            }

            if (otherDiscount.ArticleId == articeId)
            {
                return false;
            }

            if (this.MinimalAmount != otherDiscount.MinimalAmount)
            {
                return false;
            }

            if (this.Level != otherDiscount.Level)
            {
                return false;
            }

            return CanApplyForArticle(articeId, amountF);
        }

        internal bool CanApplyForArticle(int articleId, decimal amountF)
        {
            // The threshold is MinimalAmount scaled to the macro unit and rounded to
            // AmountAccuracy: a minimum of 2 with multiplier 12/1 needs amountF of at least 24.
            // With by-amount pricing off, MinimalAmount is zero.
            if (amountF < MacroUnitMultiplier.MulDiv(MinimalAmount, PriceListGeneratorHelper.AmountAccuracy))
            {
                return false;
            }

            if (this.IsForArticle())
            {
                if (this.ArticleId != articleId)
                {
                    // An article-bound discount also applies when the requested article's
                    // overindex id equals the discount's ArticleId.
                    var overindexId = PriceListGeneratorHelper.GetOverindexId(articleId);
                    if ((overindexId == null) || (overindexId.Value != ArticleId))
                    {
                        return false;
                    }
                }
            }

            if (this.IsForArticlesGroup())
            {
                int discountArticlesGroupId = this.ArticlesGroupId.Value;
                int articleArticlesGroupId = PriceListGeneratorHelper.GetArticlesGroupId(articleId);
                // The article's own group must be a descendant of the discount's group, as the
                // helper defines it.
                if (!PriceListGeneratorHelper.IsDescendandOfArticlesGroup(articleArticlesGroupId, discountArticlesGroupId))
                {
                    return false;
                }

            }

            // Campaign-only discounts need a known client who participates; every campaign
            // discount also fails when amountF exceeds the article's campaign limit.
            if (this.MarketingCampaignId != null)
            {
                if (IsOnlyForMarketingCampaignClients)
                {
                    if (PriceListGeneratorHelper.ClientId == null)
                    {
                        return false;
                    }

                    if (!PriceListGeneratorHelper.IsMarketingCampaignParticipant(this.MarketingCampaignId.Value, PriceListGeneratorHelper.ClientId.Value))
                    {
                        return false;
                    }
                }

                var maxAmountForMarketingCampain = PriceListGeneratorHelper.GetMarketingCampaignLimit(articleId, MarketingCampaignId.Value);
                if (maxAmountForMarketingCampain < amountF)
                {
                    return false;
                }
            }

            return true;
        }

        //
        // Implementacja IDiscount.
        //

        public int DiscountId => DiscountObject.DiscountId;
        public DiscountType DiscountType => DiscountObject.DiscountType;
        public bool IsPromotion => DiscountObject.IsPromotion;
        public DiscountUsageType DiscountUsageType => DiscountObject.DiscountUsageType;
        public string ArticleCode => DiscountObject.ArticleCode;
        public string ArticleName => DiscountObject.ArticleName;
        public decimal DiscountValue => DiscountObject.DiscountValue;
        public int? CurrencyId => DiscountObject.CurrencyId;
        public int? PricesGroupId => DiscountObject.PricesGroupId;
        public DateTime ValidFrom => DiscountObject.ValidFrom;
        public DateTime ValidThru => DiscountObject.ValidThru;
        public int? ArticlesGroupId => DiscountObject.ArticlesGroupId;
        public int? ArticleId => DiscountObject.ArticleId;
        public int? ClientsGroupId => DiscountObject.ClientsGroupId;
        public int? ClientId => DiscountObject.ClientId;
        public int? MarketingCampaignId => DiscountObject.MarketingCampaignId;

        /// <summary>
        /// Zero whenever the helper reports by-amount pricing unused for this usage type, which
        /// makes the minimum-amount check in CanApplyForArticle a threshold of zero.
        /// </summary>
        public decimal MinimalAmount
        {
            get
            {
                if (!PriceListGeneratorHelper.IsPricesByAmountOptionUsed(this.DiscountUsageType))
                {
                    return decimal.Zero;
                }

                return DiscountObject.MinimalAmount;
            }
        }

        public int? PaymentMethodId => DiscountObject.PaymentMethodId;
        public MobileApplicationType? MobileApplicationType => DiscountObject.MobileApplicationType;
        public DiscountLevel Level => DiscountObject.Level;
        public int? SaleOrPurchaseTypeId => DiscountObject.SaleOrPurchaseTypeId;

        /// <summary>
        /// Without a MacroUnitId the multiplier is 1/1, so amounts are compared unscaled.
        /// </summary>
        public Fraction MacroUnitMultiplier
        {
            get
            {
                if (!this.HasMacroMultiplier())
                {
                    return new Fraction(1, 1);
                }

                return DiscountObject.MacroUnitMultiplier;
            }
        }

        /// <summary>
        /// Falls back to MacroUnitMultiplier when no package unit is set, and to 1/1 when there is
        /// no macro unit.
        /// </summary>
        public Fraction PackageMacroUnitMultiplier
        {
            get
            {
                if (!this.HasMacroMultiplier())
                {
                    return new Fraction(1, 1);
                }

                if (DiscountObject.PackageMacroUnitId == null)
                {
                    return this.MacroUnitMultiplier;
                }

                return DiscountObject.PackageMacroUnitMultiplier;
            }
        }

        public int? MacroUnitId => DiscountObject.MacroUnitId;
        public int? AlternativeMacroUnitId => DiscountObject.AlternativeMacroUnitId;

        /// <summary>
        /// Null when there is no macro unit; otherwise the package unit, or MacroUnitId when none
        /// is set.
        /// </summary>
        public int? PackageMacroUnitId
        {
            get
            {
                if (!this.HasMacroMultiplier())
                {
                    return null;
                }

                var temp = DiscountObject.PackageMacroUnitId;
                return temp ?? MacroUnitId;
            }
        }

        /// <summary>
        /// Unlike PackageMacroUnitId, this does not check for a macro unit; it just falls back to
        /// AlternativeMacroUnitId.
        /// </summary>
        public int? AlternativePackageMacroUnitId
        {
            get
            {
                var temp = DiscountObject.AlternativePackageMacroUnitId;
                return temp ?? AlternativeMacroUnitId;
            }
        }

        public bool IsOnlyForMarketingCampaignClients => DiscountObject.IsOnlyForMarketingCampaignClients;
    }
}
