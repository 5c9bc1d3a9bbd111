using Zalledor.Types;

namespace Zalledor.Algorithms.Prices
{
    /// <summary>
    /// Wyliczona cena artykułu - wynik <see cref="PriceListGenerator.GetFinalPrice"/>.
    /// </summary>
    public class FinalPriceData
    {
        public FinalPriceData()
        {
        }

        /// <summary>
        /// Kopia wyniku.
        /// </summary>
        public FinalPriceData(FinalPriceData other)
        {
            ArticleId = other.ArticleId;
            ArticleCode = other.ArticleCode;
            ArticleName = other.ArticleName;
            OriginalArticleCode = other.OriginalArticleCode;
            OriginalArticleName = other.OriginalArticleName;
            ArticlesGroupId = other.ArticlesGroupId;
            UnitId = other.UnitId;
            QuantityMultiplier = other.QuantityMultiplier;
            AlternativeUnitId = other.AlternativeUnitId;
            PackageUnitId = other.PackageUnitId;
            PackageUnitMultiplier = other.PackageUnitMultiplier;
            PackageAlternativeUnitId = other.PackageAlternativeUnitId;
            HasMacroMultiplier = other.HasMacroMultiplier;
            VatRate = other.VatRate;
            KgoNetPrice = other.KgoNetPrice;
            PriceAccuracy = other.PriceAccuracy;
            PricesGroupId = other.PricesGroupId;
            DiscountId = other.DiscountId;
            DiscountPercent = other.DiscountPercent;
            DiscountType = other.DiscountType;
            MarketingCampaignId = other.MarketingCampaignId;
            PriceBeforeDiscountInternal = other.PriceBeforeDiscountInternal;
            PriceAfterDiscountInternal = other.PriceAfterDiscountInternal;
        }

        public int ArticleId { get; set; }
        public string ArticleCode { get; set; }
        public string ArticleName { get; set; }
        public string OriginalArticleCode { get; set; }
        public string OriginalArticleName { get; set; }
        public int ArticlesGroupId { get; set; }

        /// <summary>
        /// Id jednostki, w której podana jest cena
        /// </summary>
        public int UnitId { get; set; }

        /// <summary>
        /// Przelicznik ilości jednostki ceny względem jednostki podstawowej
        /// </summary>
        public Fraction QuantityMultiplier { get; set; }

        public int? AlternativeUnitId { get; set; }
        public int? PackageUnitId { get; set; }
        public Fraction PackageUnitMultiplier { get; set; }
        public int? PackageAlternativeUnitId { get; set; }
        public bool HasMacroMultiplier { get; set; }

        public IVatDataType VatRate { get; set; }

        /// <summary>
        /// Cena NKG (netto) przeliczona na jednostkę ceny
        /// </summary>
        public decimal? KgoNetPrice { get; set; }

        public int PriceAccuracy { get; set; }

        /// <summary>
        /// Grupa cenowa, z której pochodzi cena przed rabatem
        /// </summary>
        public int PricesGroupId { get; set; }

        /// <summary>
        /// Id ostatniego zastosowanego rabatu
        /// </summary>
        public int? DiscountId { get; set; }

        /// <summary>
        /// Procent rabatu (cena przed -> cena po)
        /// </summary>
        public decimal DiscountPercent { get; set; }

        public DiscountType DiscountType { get; set; }

        public int? MarketingCampaignId { get; set; }

        /// <summary>
        /// Cena przed rabatem
        /// </summary>
        public Price PriceBeforeDiscount => PriceBeforeDiscountInternal == null ? null : new Price(PriceBeforeDiscountInternal);

        /// <summary>
        /// Cena po rabacie
        /// </summary>
        public Price PriceAfterDiscount => PriceAfterDiscountInternal == null ? null : new Price(PriceAfterDiscountInternal);

        internal Price PriceBeforeDiscountInternal { get; set; }
        internal Price PriceAfterDiscountInternal { get; set; }
    }
}
