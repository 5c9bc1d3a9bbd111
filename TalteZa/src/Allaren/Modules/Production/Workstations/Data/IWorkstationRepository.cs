/*
 * Contract for reading one workstation by key, listing workstations by WorkstationListArgs and
 * deleting one; Get and Delete are asynchronous and List is synchronous.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.Workstations.Data.Entities;

namespace Allaren.Modules.Production.Workstations.Data
{
    public interface IWorkstationRepository : IRepository
    {
        Task<TechnologyWorkstation> Get(object key);

        IList<TechnologyWorkstationListItem> List(WorkstationListArgs listArgs);

        Task<bool> Delete(TechnologyWorkstation entity);
    }
}
