using System;

namespace Zalledor.Algorithms.Prices.Models
{
    /// <summary>
    /// Interfejs danych przechowujących informacje o rabacie
    /// </summary>
    public interface IDiscount
    {
        /// <summary>
        /// Id rabatu
        /// </summary>
        int DiscountId { get; }

        /// <summary>
        /// Typ rabatu
        /// </summary>
        DiscountType DiscountType { get; }

        /// <summary>
        /// Czy rabat jest promocyjny
        /// </summary>
        bool IsPromotion { get; }

        /// <summary>
        /// Typ zastosowania rabatu
        /// </summary>
        DiscountUsageType DiscountUsageType { get; }

        /// <summary>
        /// Kod artyukułu, którego dotyczy rabat
        /// </summary>
        string ArticleCode { get; }

        /// <summary>
        /// Nazwa artykułu, którego dotyczy rabat
        /// </summary>
        string ArticleName { get; }

        /// <summary>
        /// Procentowa wartość rabatu
        /// </summary>
        decimal DiscountValue { get; }

        /// <summary>
        /// Id waluty
        /// </summary>
        int? CurrencyId { get; }

        /// <summary>
        /// Id grupy cenowej, jaką rabat ustawia na wyjściu
        /// </summary>
        int? PricesGroupId { get; }

        /// <summary>
        /// Data, od kiedy ma obowiązywać rabat
        /// </summary>
        DateTime ValidFrom { get; }

        /// <summary>
        /// Data, do kiedy ma obowiązywać rabat
        /// </summary>
        DateTime ValidThru { get; }

        /// <summary>
        /// Id grupy artykułów, jakiej dotyczy rabat
        /// </summary>
        int? ArticlesGroupId { get; }

        /// <summary>
        /// Id artykułu, którego dotyczy rabat
        /// </summary>
        int? ArticleId { get; }

        /// <summary>
        /// Id grupy kontrahetnów, jakiej dotyczy rabat
        /// </summary>
        int? ClientsGroupId { get; }

        /// <summary>
        /// Id kontrahenta, którego dotyczy rabat
        /// </summary>
        int? ClientId { get; }

        /// <summary>
        /// Id kampanii marketingowej, jakiej dotyczy rabat
        /// </summary>
        int? MarketingCampaignId { get; }

        /// <summary>
        /// Miniamlna ilość artykułów aplikacji rabatu
        /// </summary>
        decimal MinimalAmount { get; }

        /// <summary>
        /// Id formy płatności, której dotyczy rabat
        /// </summary>
        int? PaymentMethodId { get; }

        /// <summary>
        /// Typ aplikacji, której dotyczy rabat
        /// </summary>
        MobileApplicationType? MobileApplicationType { get; }

        /// <summary>
        /// Poziom rabatu
        /// </summary>
        DiscountLevel Level { get; }

        /// <summary>
        /// Id typu dokumentu, której dotyczy rabat
        /// </summary>
        int? SaleOrPurchaseTypeId { get; }
        Fraction MacroUnitMultiplier { get; }

        Fraction PackageMacroUnitMultiplier { get; }

        /// <summary>
        /// Id jednostki opakowania promocyjnego rabatu
        /// </summary>
        int? MacroUnitId { get; }

        /// <summary>
        /// Id makro jednostki alternatywnej do jednostek sprzedaży, promocji i rabatu ilościowego
        /// </summary>
        int? AlternativeMacroUnitId { get; }

        /// <summary>
        /// Id jednostki alternatywnej
        /// </summary>
        int? PackageMacroUnitId { get; }

        /// <summary>
        /// Id alternatywnej jednostki do jednostki opakowania na promocji i do jednostki zapakowania na rabacie ilościowym
        /// </summary>
        int? AlternativePackageMacroUnitId { get; }

        /// <summary>
        /// Czy rabat działa tylko dla uczestników kampanii marketingowej
        /// </summary>
        bool IsOnlyForMarketingCampaignClients { get; }
    }
}
