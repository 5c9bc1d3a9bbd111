using System.Collections.Generic;
using System.Linq;
using Allaren.Modules.Orders.Data.Models;

namespace Allaren.Modules.Orders.Data.Repositories
{
    /// <summary>
    /// The list of orders in the form the Allaren half asks for it (<see cref="OrdersListArgs"/>), read by the order repository.
    /// </summary>
    public static class OrderRepositoryExtensions
    {
        public static IList<OrderListItemModel> GetList(this IOrderRepository repository, OrdersListArgs args)
        {
            var interval = (args.Filter as OrderListFilter)?.DateRange?.GetInterval();
            var filter = args.Filter is OrderListFilter f
                ? new TalteZa.Models.CRM.OrderListFilter
                {
                    Executed = f.Executed == true, InRealization = f.InRealization == true, Cancelled = f.Cancelled == true, Suspended = f.Suspended == true,
                    ClientId = f.ClientId, SupervisorId = f.SupervisorId, KindId = f.KindsIds?.FirstOrDefault(), EOrderType = f.EOrderType,
                    Start = interval?.Start, End = interval?.End
                }
                : null;
            return repository.GetOrdersList(args.Type, args.SearchFilter, filter);
        }
    }
}
