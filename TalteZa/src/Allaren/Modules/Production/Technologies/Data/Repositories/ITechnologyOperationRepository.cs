/*
 * Contract for technology operations: asynchronous Get, Upsert and Delete by id, plus a
 * synchronous list for each technology ordered by Lp. The offline Upsert numbers an operation that
 * has no Lp.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.Technologies.Data.Entities;

namespace Allaren.Modules.Production.Technologies.Data.Repositories
{
    public interface ITechnologyOperationRepository : IRepository
    {
        Task<TechnologyOperation> Get(object key);

        /// <summary>The operations of the technology, in their order (Lp).</summary>
        IList<TechnologyOperationListItem> GetList(int technologyId);

        Task Upsert(TechnologyOperation entity);

        Task<bool> Delete(int id);
    }
}
