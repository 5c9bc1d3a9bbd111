/*
 * Contract for technologies: asynchronous Get, Upsert and Delete of the entity, plus a synchronous
 * list. The offline List accepts a null filter and blank search text.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Models;

namespace Allaren.Modules.Production.Technologies.Data.Repositories
{
    public interface ITechnologyRepository : IRepository
    {
        Task<Technology> Get(object key);

        IList<TechnologyListItem> List(TechnologyFilter filter, string searchFilter);

        Task Upsert(Technology entity);

        Task<bool> Delete(Technology entity);
    }
}
