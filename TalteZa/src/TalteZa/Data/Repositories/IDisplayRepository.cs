using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium, które zwraca rekordy do wyświetlenia (nazwy, kody) dla podanych kluczy.
    /// </summary>
    public interface IDisplayRepository<T> : Allaren.Data.Repositories.IDisplayRepository
    {
        T[] GetDisplays(params object[] keys);

        Task<IEnumerable<ILogicEntity>> Allaren.Data.Repositories.IDisplayRepository.GetDisplays(object[] keys) =>
            Task.Run(() => GetDisplays(keys).Cast<ILogicEntity>());
    }
}
