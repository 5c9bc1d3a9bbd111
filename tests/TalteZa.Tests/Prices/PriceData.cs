/*
 * Supplies PriceListGenerator with in-memory test data: one PriceData instance is passed as all
 * four constructor arguments, so it acts as the pricing parameters and as the source of articles,
 * groups, prices, discounts, campaign limits and participants, alternative units, currency
 * conversion and calculated prices. Tests change its properties and lists before calling Generator
 * or Final; the provider methods read those lists on each call. The records below are the row
 * types the lists hold. GetDiscounts and both GetGroups return every row, so matching a discount
 * to the client, date, group tree and other parameters is left to the generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalledor.Algorithms.Prices;
using Zalledor.Algorithms.Prices.Models;
using Zalledor.Algorithms.Prices.Providers;
using Zalledor.Internal.Enums;
using Zalledor.Types;

namespace TalteZa.Tests.Prices
{
    // Test data for PriceListGenerator: one object plays the parameters and every provider.
    // Article 100 (group 7 < 3), client 10 (group 5); price group 1 = 100.00/123.00, group 2 = 90.00/110.70.
    internal class PriceData : IParamsProvider, IDataProvider, IFunctionsProvider, ICalculationsProvider
    {
        /// <summary>
        /// Client 10 in clients group 5, with default price group 1 and a zero default discount, so
        /// a client discount changes nothing unless a test swaps this row.
        /// </summary>
        public IClient Client { get; set; } = new ClientRow(10, 5, 1, 0m);
        /// <summary>
        /// ForDate falls inside the default ValidFrom–ValidThru span of DiscountRow, so added
        /// discounts are in date unless a test changes either.
        /// </summary>
        public DateTime ForDate { get; set; } = new DateTime(2024, 6, 1);
        public int AmountAccuracy { get; set; } = 2;
        public bool AreIndividualPricesUsed { get; set; } = true;
        public bool IsClientDiscountUsed { get; set; }
        public bool IsPricesByCalculationOptionUsed { get; set; }
        public int PricesAccuracy { get; set; } = 2;
        public int DefaultPricesGroupId { get; set; } = 1;
        public bool IsAlternativeClientUnitsOptionUsed { get; set; }
        public int? ResultCurrencyId { get; set; }
        public bool ShouldReturnNonZeroDiscountForNonPercentDiscountType { get; set; }
        public int DepartmentDefaultPricesGroupId { get; set; } = 1;
        public DiscountUsageType DiscountUsageType { get; set; } = DiscountUsageType.Selling;
        public int? PaymentMethodId { get; set; }
        public int? SaleOrPurchaseTypeId { get; set; }
        public MobileApplicationType? MobileApplicationType { get; set; }
        /// <summary>
        /// Returns true for every usage type; unlike the settings above, no test can switch it off.
        /// </summary>
        public bool IsPricesByAmountOptionUsed(DiscountUsageType discountUsageType) => true;

        /// <summary>
        /// Only article 100 exists, so any other ID, such as 999, gets no row from GetArticles.
        /// </summary>
        public List<IArticle> Articles = new() { new ArticleRow(100, 7) };
        /// <summary>
        /// One list serves as both article and client groups: 7 and 8 are children of 3, while 3
        /// and 5 are roots, and 5 is client 10's group.
        /// </summary>
        public List<GroupRow> Groups = new() { new GroupRow(7, 3), new GroupRow(3, null), new GroupRow(8, 3), new GroupRow(5, null) };
        /// <summary>
        /// Group 1's price is the article's default at 100 net, group 2 gives 90 net; each gross is
        /// net plus the 23% VAT every ArticleRow carries (90 × 1.23 = 110.70).
        /// </summary>
        public List<IPrice> Prices = new() { new PriceRow(100, 1, 100m, 123m, true), new PriceRow(100, 2, 90m, 110.70m) };
        public List<IDiscount> Discounts = new();
        public List<IMarketingCampaignLimit> Limits = new();
        public List<IMarketingCampaignClient> CampaignClients = new();
        public List<IAlternativeUnit> AlternativeUnits = new();
        /// <summary>
        /// Rates keyed by currency ID; an ID with no entry makes the indexer in
        /// ConvertValueBetweenCurrencies throw KeyNotFoundException.
        /// </summary>
        public Dictionary<int, decimal> Exchange = new() { [1] = 1m, [2] = 4m };
        /// <summary>
        /// Returned by CalculatePrice; null unless a test sets it.
        /// </summary>
        public decimal? CalculatedPrice;

        /// <summary>
        /// Builds a new generator over this data on each call, adding each given article, or
        /// article 100 when none is given, which DefaultIfEmpty supplies.
        /// </summary>
        public PriceListGenerator Generator(params int[] articleIds)
        {
            var generator = new PriceListGenerator(this, this, this, this);
            foreach (var id in articleIds.DefaultIfEmpty(100))
                generator.AddArticle(id);
            return generator;
        }

        /// <summary>
        /// Prices article 100 for the given amount on a fresh generator, so each call sees the
        /// lists as they are at that moment, for example after a test replaces Discounts[0].
        /// </summary>
        public FinalPriceData Final(decimal amount = 1) => Generator().GetFinalPrice(100, amount);

        /// <summary>
        /// Returns its argument so a test can keep the row it added.
        /// </summary>
        public DiscountRow Add(DiscountRow discount)
        {
            Discounts.Add(discount);
            return discount;
        }

        public IEnumerable<IArticle> GetArticles(bool isSellingMode, params int[] articlesIds) => Articles.Where(x => articlesIds.Contains(x.ArticleId));
        /// <summary>
        /// Ignores every filter argument and returns all discounts.
        /// </summary>
        public IEnumerable<IDiscount> GetDiscounts(int[] articlesIds, int[] articlesGroupsIds, int? clientId, int[] clientsGroupsIds, DiscountsProviderParams parameters) => Discounts;
        /// <summary>
        /// Both group lookups return the whole list whatever IDs are asked for; GroupRow implements
        /// both interfaces, so article and client groups are read from the same rows.
        /// </summary>
        IEnumerable<IArticlesGroup> IArticlesGroupsProvider.GetGroups(params int[] groupsIds) => Groups;
        IEnumerable<IClientsGroup> IClientsGroupsProvider.GetGroups(params int[] groupsIds) => Groups;
        public IEnumerable<IPrice> GetPrices(params int[] articlesIds) => Prices.Where(x => articlesIds.Contains(x.ArticleId));
        /// <summary>
        /// Filters by client alone; the article IDs are not checked.
        /// </summary>
        public IEnumerable<IAlternativeUnit> GetAlternativeUnits(int clientId, params int[] articlesIds) => AlternativeUnits.Where(x => x.ClientId == clientId);
        public IEnumerable<IMarketingCampaignLimit> GetLimits(int[] marketingCampaingsIds, int[] articlesIds) => Limits.Where(x => marketingCampaingsIds.Contains(x.MarketingCampaignId));
        /// <summary>
        /// Filters by campaign ID only and ignores clientId, leaving the check that the client
        /// takes part to the generator.
        /// </summary>
        public IEnumerable<IMarketingCampaignClient> GetClients(int[] marketingCampaignIds, int? clientId = null) => CampaignClients.Where(x => marketingCampaignIds.Contains(x.MarketingCampaignId));
        /// <summary>
        /// Multiplies by the source rate and divides by the target rate: 100 in currency 1 becomes
        /// 100 × 1 / 4 = 25 in currency 2, and 15 in currency 2 becomes 15 × 4 / 1 = 60 in currency
        /// 1.
        /// </summary>
        public decimal ConvertValueBetweenCurrencies(decimal value, int sourceCurrencyId, int destinationCurrencyId) => value * Exchange[sourceCurrencyId] / Exchange[destinationCurrencyId];

        /// <summary>
        /// Reports currency 1 for every calculated price and ignores the article, technology and
        /// amount.
        /// </summary>
        public decimal? CalculatePrice(int articleId, int technologyId, decimal forAmountF, out int currencyId)
        {
            currencyId = 1;
            return CalculatedPrice;
        }
    }

    internal record ClientRow(int ClientId, int ClientsGroupId, int DefaultPricesGroupId, decimal DefaultDiscount) : IClient;

    internal record GroupRow(int Id, int? ParentGroupId) : IArticlesGroup, IClientsGroup
    {
        /// <summary>
        /// Both group IDs read the same Id, so one row is one article group and one client group at
        /// once.
        /// </summary>
        public int ArticlesGroupId => Id;
        public int ClientsGroupId => Id;
    }

    /// <summary>
    /// Prices default to currency 1 and two decimal places; only the group-1 row in PriceData sets
    /// IsArticleDefault.
    /// </summary>
    internal record PriceRow(int ArticleId, int PricesGroupId, decimal NetPrice, decimal GrossPrice, bool IsArticleDefault = false, int CurrencyId = 1, int PriceAccuracy = 2) : IPrice;

    internal record CampaignLimit(int ArticleId, int MarketingCampaignId, decimal AmountLeft) : IMarketingCampaignLimit;

    internal record CampaignClient(int MarketingCampaignId, int ClientId) : IMarketingCampaignClient;

    internal record AlternativeUnitRow(int AlternativeUnitId, int Numerator, int Denominator, int UnitId, int ArticleId, int ClientId) : IAlternativeUnit;

    /// <summary>
    /// Every VAT figure comes from VatPercent, and each rate ID is 1.
    /// </summary>
    internal record Vat(decimal VatPercent) : IVatDataType
    {
        public decimal VatPercentForVatRegistry => VatPercent;
        public int VatRateId => 1;
        public int VatRateForVatRegistryId => 1;
        public VatOOMode VatOOMode => VatOOMode.None;
    }

    internal record ArticleRow(int ArticleId, int ArticlesGroupId) : IArticle
    {
        public int? OverindexId { get; init; }
        public string ArticleName => "Article " + ArticleId;
        public string ArticleCode => "A" + ArticleId;
        public int UnitId => 1;
        public IVatDataType VatRate => new Vat(23m);
        public decimal? KgoNetPrice { get; init; }
        /// <summary>
        /// Fixed figures; the PriceSources tests expect 70, 60 and 65 from three negative price
        /// groups.
        /// </summary>
        public decimal AveragePrice => 70m;
        public decimal LastPurchasePrice => 60m;
        public int LastPurchasePriceCurrencyId => 1;
        public decimal LastAcquirePrice => 65m;
        public int LastAcquirePriceCurrencyId => 1;
    }

    internal class DiscountRow : IDiscount
    {
        public int DiscountId { get; set; }
        /// <summary>
        /// Left unset, DiscountType takes the enum's default, which the tests treat as a
        /// percentage: a DiscountValue of 33 takes 10 down to 6.70.
        /// </summary>
        public DiscountType DiscountType { get; set; }
        public bool IsPromotion { get; set; }
        public DiscountUsageType DiscountUsageType { get; set; }
        public string ArticleCode { get; set; }
        public string ArticleName { get; set; }
        public decimal DiscountValue { get; set; }
        public int? CurrencyId { get; set; }
        public int? PricesGroupId { get; set; }
        public DateTime ValidFrom { get; set; } = new DateTime(2024, 1, 1);
        public DateTime ValidThru { get; set; } = new DateTime(2024, 12, 31);
        public int? ArticlesGroupId { get; set; }
        public int? ArticleId { get; set; }
        public int? ClientsGroupId { get; set; }
        public int? ClientId { get; set; }
        public int? MarketingCampaignId { get; set; }
        public decimal MinimalAmount { get; set; }
        public int? PaymentMethodId { get; set; }
        public MobileApplicationType? MobileApplicationType { get; set; }
        /// <summary>
        /// Also left at the enum's default unless set; the first test sets Extended on one discount
        /// so it is applied after the other.
        /// </summary>
        public DiscountLevel Level { get; set; }
        public int? SaleOrPurchaseTypeId { get; set; }
        public Fraction MacroUnitMultiplier { get; set; }
        public Fraction PackageMacroUnitMultiplier { get; set; }
        public int? MacroUnitId { get; set; }
        public int? AlternativeMacroUnitId { get; set; }
        public int? PackageMacroUnitId { get; set; }
        public int? AlternativePackageMacroUnitId { get; set; }
        public bool IsOnlyForMarketingCampaignClients { get; set; }
    }
}
