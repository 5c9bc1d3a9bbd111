using Zalledor.Algorithms.Prices.Models;
using System.Collections.Generic;

namespace Zalledor.Algorithms.Prices.Providers
{
    /// <summary>
    /// Intefejs dostarczający informację o grupach kontrahentów
    /// </summary>
    public interface IClientsGroupsProvider
    {
        /// <summary>
        /// Metoda zwracająca informacje o grupach kontrahentów
        /// </summary>
        /// <param name="groupsIds">Lista Id grup kontrahentów</param>
        IEnumerable<IClientsGroup> GetGroups(params int[] groupsIds);
    }
}
