using Zalledor.Types;

namespace Zalledor.Algorithms.Prices.Models
{
    /// <summary>
    /// Interfejs danych przechowujących informacje o artykule
    /// </summary>
    public interface IArticle
    {
        /// <summary>
        /// Id artykułu
        /// </summary>
        int ArticleId { get; }

        /// <summary>
        /// Id nadrzędnego artykułu dla artykułu
        /// </summary>
        int? OverindexId { get; }

        /// <summary>
        /// Id grupy artykułów
        /// </summary>
        int ArticlesGroupId { get; }

        /// <summary>
        /// Nazwa artykułu
        /// </summary>
        string ArticleName { get; }

        /// <summary>
        /// Kod artykułu
        /// </summary>
        string ArticleCode { get; }

        /// <summary>
        /// Id jednostki podstawowej artykułu
        /// </summary>
        int UnitId { get; }

        /// <summary>
        /// Stawka VAT przypisana do artykułu
        /// </summary>
        IVatDataType VatRate { get; }

        /// <summary>
        /// Cena NKG
        /// </summary>
        decimal? KgoNetPrice { get; }

        /// <summary>
        /// Cena średnia
        /// </summary>
        decimal AveragePrice { get; }

        /// <summary>
        /// Cena z ostatnich dostaw na stan / zakupów
        /// </summary>
        decimal LastPurchasePrice { get; }

        /// <summary>
        /// Id waluty ostatniego zakupu
        /// </summary>
        int LastPurchasePriceCurrencyId { get; }

        /// <summary>
        /// Cena z ostatnich przyjęć na stan / dostaw
        /// </summary>
        decimal LastAcquirePrice { get; }

        /// <summary>
        /// Id waluty ostatniego przyjęcia na stan
        /// </summary>
        int LastAcquirePriceCurrencyId { get; }
    }
}
