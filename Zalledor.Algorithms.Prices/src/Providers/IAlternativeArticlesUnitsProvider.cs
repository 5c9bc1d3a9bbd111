using Zalledor.Algorithms.Prices.Models;
using System.Collections.Generic;

namespace Zalledor.Algorithms.Prices.Providers
{
    /// <summary>
    /// Interfejs dostarczający informacje o alternatywnych jednostkach
    /// </summary>
    public interface IAlternativeArticlesUnitsProvider
    {
        /// <summary>
        /// Metoda zwracająca informacje o alternatywnej jednostce, jako IEnumerable<IAlternativeUnit>
        /// </summary>
        /// <param name="clientId">Id kontrahenta</param>
        /// <param name="articlesIds">Lista Id artykułów</param>
        IEnumerable<IAlternativeUnit> GetAlternativeUnits(int clientId, params int[] articlesIds);
    }
}
