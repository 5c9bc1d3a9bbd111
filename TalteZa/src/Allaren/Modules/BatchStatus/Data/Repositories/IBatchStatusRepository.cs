/*
 * Reads the batch states of an article for the given list arguments.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Allaren.Modules.BatchStatus.Data.Repositories
{
    public interface IBatchStatusRepository
    {
        Task<IList<TowarStanPartiiDTO>> GetList(BatchStatusListArgs args);
    }
}
