using System.Collections.Generic;
using Zalledor.Algorithms.Prices.Models;

namespace Zalledor.Algorithms.Prices.Providers
{
    /// <summary>
    /// Intefejs dostarczający informację o cenach
    /// </summary>
    public interface IPricesProvider
    {
        /// <summary>
        /// Metoda zwracająca informacje o cenach
        /// </summary>
        /// <param name="articlesIds">Lista Id artykułów</param>
        IEnumerable<IPrice> GetPrices(params int[] articlesIds);
    }
}
