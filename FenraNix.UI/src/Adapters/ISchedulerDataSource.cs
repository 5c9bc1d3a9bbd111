using System;
using System.Collections;
using System.Threading.Tasks;

namespace FenraNix.UI.Adapters
{
    /// <summary>
    /// A scheduler data source that loads the items of a period on demand.
    /// </summary>
    public interface ISchedulerDataSource
    {
        Task<IEnumerable> LoadItemsAsync(DateTime start, DateTime end);
    }
}
