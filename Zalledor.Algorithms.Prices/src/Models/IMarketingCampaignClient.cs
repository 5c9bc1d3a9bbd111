namespace Zalledor.Algorithms.Prices.Models
{
    /// <summary>
    /// Interfejs danych przechowujących informacje o kontrahencie uczesniczącym w kampanii marketingowej
    /// </summary>
    public interface IMarketingCampaignClient
    {
        /// <summary>
        /// Id kampanii marketingowej
        /// </summary>
        int MarketingCampaignId { get; }

        /// <summary>
        /// Id kontrahenta
        /// </summary>
        int ClientId { get; }
    }
}
