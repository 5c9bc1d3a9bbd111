using System.Collections.Generic;
using System.Threading.Tasks;
using TalteZa.Entities;

namespace Allaren.Data.Repositories
{
    /// <summary>
    /// A repository that gives the records to display (names, codes) for keys, whatever its record type
    /// (ListLookupManager); TalteZa.Data.Repositories.IDisplayRepository&lt;T&gt; serves it.
    /// </summary>
    public interface IDisplayRepository
    {
        Task<IEnumerable<ILogicEntity>> GetDisplays(object[] keys);
    }
}
