using System.Collections.Generic;

namespace Allaren.Modules.Orders.Data.Repositories
{
    /// <summary>
    /// The list of order positions in the form the Allaren half asks for it (<see cref="OrderPositionsArgs"/>), read by the order position repository.
    /// </summary>
    public static class OrderPositionRepositoryExtensions
    {
        public static IList<OrderPositionListItemModel> GetList(this IOrderPositionRepository repository, OrderPositionsArgs args) =>
            repository.GetList(args.OrderId, args.ParentOrderPositionId, args.SearchFilter);
    }
}
