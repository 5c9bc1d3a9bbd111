using System.Collections.Generic;
using Zalledor.Algorithms.Prices.Models;

namespace Zalledor.Algorithms.Prices.Providers
{
    /// <summary>
    /// Intefejs dostarczający informację o grupach grupach artykułów
    /// </summary>
    public interface IArticlesGroupsProvider
    {
        /// <summary>
        /// Metoda zwracająca informacje o grupach artykułów, jako IEnumerable<IArticlesGroup>
        /// </summary>
        /// <param name="groupsIds">Lista Id grup artykułów</param>
        IEnumerable<IArticlesGroup> GetGroups(params int[] groupsIds);
    }
}
