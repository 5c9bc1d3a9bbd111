using System.Collections.Generic;
using Zalledor.Algorithms.Prices.Models;

namespace Zalledor.Algorithms.Prices.Providers
{
    /// <summary>
    /// Intefejs dostarczający informację o artykułach
    /// </summary>
    public interface IArticlesProvider
    {
        /// <summary>
        /// Metoda zwracająca informacje o artykule, jako IEnumerable<IArticle>
        /// </summary>
        /// <param name="isSellingMode">Tryb menu wybranych artykułów</param>
        /// <param name="articlesIds">Lista Id artykułów</param>
        IEnumerable<IArticle> GetArticles(bool isSellingMode, params int[] articlesIds);
    }
}
