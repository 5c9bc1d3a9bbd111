namespace Zalledor.Algorithms.Prices.Models
{
    /// <summary>
    /// Interfejs danych przechowujących informacje o pozostałym limicie artykułu kampanii marketingowej
    /// </summary>
    public interface IMarketingCampaignLimit
    {
        /// <summary>
        /// Id artykułu
        /// </summary>
        int ArticleId { get; }

        /// <summary>
        /// Id kampanii marketingowej
        /// </summary>
        int MarketingCampaignId { get; }

        /// <summary>
        /// Ile jeszcze pozostało dla danego artykułu tej kampanii marketingowej
        /// </summary>
        decimal AmountLeft { get; }
    }
}
