/*
 * Data access contract for Resource records, adding an unfiltered list of resource list models.
 */
using System.Collections.Generic;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.Orders;

namespace TalteZa.Data.Repositories.Orders
{
    public interface IResourceRepository : IRepository<Resource>
    {
        IList<ResourceListItemModel> GetList();
    }
}
