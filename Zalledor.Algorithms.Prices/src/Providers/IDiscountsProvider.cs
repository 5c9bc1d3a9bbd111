using System.Collections.Generic;
using Zalledor.Algorithms.Prices.Models;

namespace Zalledor.Algorithms.Prices.Providers
{
    /// <summary>
    /// Intefejs dostarczający informację o rabaty
    /// </summary>
    public interface IDiscountsProvider
    {
        /// <summary>
        /// Metoda zwracająca informacje o rabatach
        /// </summary>
        /// <param name="articlesIds">Lista Id artykułów</param>
        /// <param name="articlesGroupsIds">Lista Id grup artykułów</param>
        /// <param name="clientId">Id kontrahenta</param>
        /// <param name="clientsGroupsIds">Lista Id grup kontrahentów</param>
        /// <param name="parameters">Parametry rabatów</param>
        IEnumerable<IDiscount> GetDiscounts(
            int[] articlesIds,
            int[] articlesGroupsIds,
            int? clientId,
            int[] clientsGroupsIds,
            DiscountsProviderParams parameters);
    }
}
