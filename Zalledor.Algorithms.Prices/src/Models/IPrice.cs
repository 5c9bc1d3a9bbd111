using Zalledor.Algorithms.Prices.Providers;
using Zalledor.Types;

namespace Zalledor.Algorithms.Prices.Models
{
    /// <summary>
    /// Interfejs danych przechowujących informacje o cenie
    /// </summary>
    public interface IPrice
    {
        /// <summary>
        /// Id artykułu
        /// </summary>
        int ArticleId { get; }

        /// <summary>
        /// Id grupy cenowej
        /// </summary>
        int PricesGroupId { get; }

        /// <summary>
        /// true - Cena jest domyślną ceną artykułu
        /// false - Cena nie jest domyślną ceną artykułu
        /// </summary>
        bool IsArticleDefault { get; }

        /// <summary>
        /// Cena netto
        /// </summary>
        decimal NetPrice { get; }

        /// <summary>
        /// Cena brutto
        /// </summary>
        decimal GrossPrice { get; }

        /// <summary>
        /// Dokładność ceny
        /// </summary>
        int PriceAccuracy { get; }

        /// <summary>
        /// Id waluty
        /// </summary>
        int CurrencyId { get; }
    }
}
