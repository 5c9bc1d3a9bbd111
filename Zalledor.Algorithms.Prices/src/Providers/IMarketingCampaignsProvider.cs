using Zalledor.Algorithms.Prices.Models;
using System.Collections.Generic;

namespace Zalledor.Algorithms.Prices.Providers
{
    /// <summary>
    /// Intefejs dostarczający informację o kampaniach marketingowych
    /// </summary>
    public interface IMarketingCampaignsProvider
    {
        /// <summary>
        /// Metoda zwracająca informacje o limitach w kampaniach marketingowych
        /// </summary>
        /// <param name="marketingCampaingsIds">Lista Id kampanii marketingowych</param>
        /// <param name="articlesIds">Lista Id artykułów</param>
        IEnumerable<IMarketingCampaignLimit> GetLimits(int[] marketingCampaingsIds, int[] articlesIds);

        /// <summary>
        /// Metoda zwracająca informacje o oweweniu klientów w kampaniach marketingowych
        /// </summary>
        /// <param name="marketingCampaignIds">Lista Id kampanii marketingowych</param>
        /// <param name="clientId">Id kontrahenta</param>
        IEnumerable<IMarketingCampaignClient> GetClients(int[] marketingCampaignIds, int? clientId = null);
    }
}
