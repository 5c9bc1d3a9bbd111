/*
 * Data access contract for Order records. GetOrdersList and GetSummary take identical type, search
 * and filter arguments, so a list and its summary can be requested with one set of arguments; Get
 * adds the order type to the key.
 */
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.Orders;
using System.Collections.Generic;
using TalteZa.Models.CRM;

namespace TalteZa.Data.Repositories.Orders
{
    public interface IOrderRepository : IRepository<Order>
    {
        IList<TalteZa.Models.CRM.OrderListItemModel> GetOrdersList(EOrderType? type, string searchFilter = null, OrderListFilter filter = null);
        TalteZa.Models.Orders.OrderSummaryModel GetSummary(EOrderType? type, string searchFilter = null, OrderListFilter filter = null);
        Order Get(EOrderType type, params object[] key);
    }
}
