/*
 * Reads and writes technology operations in the offline profile database. A technology's
 * operations come back as list items ordered by Lp, and an operation saved without an Lp is
 * numbered after the last one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ELMEVEX.Data.DB;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.Technologies.Data.Entities;
using TalteZa.Data.Repositories;

namespace Allaren.Modules.Production.Technologies.Data.Repositories
{
    /// <summary>
    /// The operations of the technologies in the profile database (tb_technology_operation). A new operation goes to the
    /// end of its technology's sequence (Lp).
    /// </summary>
    [RepositoryExport(false)]
    public class TechnologyOperationOfflineRepository : OfflineRepository<TechnologyOperation, TechnologyOperationTable>, ITechnologyOperationRepository
    {
        Task<TechnologyOperation> ITechnologyOperationRepository.Get(object key) => Task.FromResult(Get(key));

        public IList<TechnologyOperationListItem> GetList(int technologyId)
        {
            using (var link = CreateLink())
            {
                // The query selects by technology, and the Lp sort runs in memory with nulls
                // first.
                return link.EntityQuery<TechnologyOperationListItem>().Where(x => x.TechnologiaID == technologyId).ToList().OrderBy(x => x.Lp).ToList();
            }
        }

        Task ITechnologyOperationRepository.Upsert(TechnologyOperation entity)
        {
            // Max over nullable ints ignores nulls and gives null when there are no values, so the
            // first operation gets Lp 1. With Lp values 1, 2 and 5, the new operation gets 6.
            if (entity.Lp == null)
                entity.Lp = (GetList(entity.TechnologiaID).Max(x => x.Lp) ?? 0) + 1;
            Upsert(entity);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns false when no operation has the id, and the base Delete's result otherwise.
        /// </summary>
        public Task<bool> Delete(int id)
        {
            var operation = Get(id);
            return Task.FromResult(operation != null && Delete(operation));
        }
    }
}
