using Allaren.Modules.CRM.Clients.Data.Repositories;

namespace Allaren.Modules.Orders.Data.Repositories
{
    /// <summary>
    /// Arguments of a list of order positions: the order and the parent position they belong to, the search text, the filter and
    /// the properties to read.
    /// </summary>
    public class OrderPositionsArgs : ListArgs
    {
        public int? OrderId { get; }
        public int? ParentOrderPositionId { get; }

        public OrderPositionsArgs(int? orderId, int? parentOrderPositionId, string search, Allaren.Data.Filters.IFilter filter, string[] selectedProperties)
            : base(search, filter, selectedProperties)
        {
            OrderId = orderId;
            ParentOrderPositionId = parentOrderPositionId;
        }
    }
}
