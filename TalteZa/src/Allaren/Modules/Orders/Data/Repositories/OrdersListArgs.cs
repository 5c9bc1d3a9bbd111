using Allaren.Modules.CRM.Clients.Data.Repositories;
using Allaren.Modules.Orders.Data.Models;

namespace Allaren.Modules.Orders.Data.Repositories
{
    /// <summary>
    /// Arguments of a list of orders: the order type, the search text, the filter and the properties to read.
    /// </summary>
    public class OrdersListArgs : ListArgs
    {
        public EOrderType? Type { get; }

        public OrdersListArgs(EOrderType? type = null, string search = null, OrderListFilter filter = null, string[] selectedProperties = null)
            : base(search, filter, selectedProperties)
        {
            Type = type;
        }
    }
}
