/*
 * Data access contract for OrderPosition records, whose GetList returns list models with all three
 * filters optional and null by default.
 */
using System.Collections.Generic;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.Orders;

namespace TalteZa.Data.Repositories.Orders
{
    public interface IOrderPositionRepository : IRepository<OrderPosition>
    {
        IList<OrderPositionListItemModel> GetList(int? orderId = null, int? parantOrderPositionId = null, string searchFilter = null);
    }
}
