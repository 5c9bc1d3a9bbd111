namespace Zalledor.Algorithms.Prices.Providers
{
    /// <summary>
    /// Dostawca wszystkich danych cenowych naraz (artykuły, rabaty, grupy, ceny, jednostki alternatywne, akcje marketingowe).
    /// </summary>
    public interface IDataProvider : IArticlesProvider, IDiscountsProvider, IArticlesGroupsProvider, IClientsGroupsProvider, IPricesProvider, IAlternativeArticlesUnitsProvider, IMarketingCampaignsProvider
    {
    }
}
