/*
 * Serves IPICOperationRepository from the profile database. Both public List overloads only build
 * a predicate and pass it to the private List. That method loads all cards and operations, then
 * filters, searches, sorts and maps each operation to a PICOperationItemModel carrying its card's
 * number. Get and Upsert come from OfflineRepository and are wrapped in completed tasks, so they
 * run synchronously.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ELMEVEX.Data.DB;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Models;
using TalteZa.Data.Repositories;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Repositories
{
    /// <summary>
    /// The operations of the product inspection cards in the profile database (tb_pic_operation), in their order (Lp),
    /// with their cards' numbers for the list.
    /// </summary>
    [RepositoryExport(false)]
    public class PICOperationOfflineRepository : OfflineRepository<PICOperation, PICOperationTable>, IPICOperationRepository
    {
        /// <summary>
        /// Explicit implementation: calls on the class itself still reach the synchronous base Get,
        /// and this task is already finished when returned.
        /// </summary>
        Task<PICOperation> IPICOperationRepository.Get(object key) => Task.FromResult(Get(key));

        public IList<PICOperationItemModel> List(int cardId)
        {
            return List(x => x.CardId == cardId, null);
        }

        public IList<PICOperationItemModel> List(PICOperationFilter filter, string searchFilter)
        {
            // A null filter passes every operation. A null or empty OrderId or TechOperationId
            // list imposes no limit, while a non-empty one drops operations whose id is null.
            // Example: OrderId {5} with an empty TechOperationId keeps only operations with
            // OrderId 5.
            return List(x => filter == null
                || (filter.OrderId == null || filter.OrderId.Count == 0 || x.OrderId != null && filter.OrderId.Contains(x.OrderId.Value))
                && (filter.TechOperationId == null || filter.TechOperationId.Count == 0 || x.OperationId != null && filter.TechOperationId.Contains(x.OperationId.Value)), searchFilter);
        }

        Task IPICOperationRepository.Upsert(PICOperation entity)
        {
            // The save runs before the task is returned, so an exception is thrown at the call,
            // not through the task.
            Upsert(entity);
            return Task.CompletedTask;
        }

        private IList<PICOperationItemModel> List(System.Func<PICOperation, bool> predicate, string searchFilter)
        {
            using (var link = CreateLink())
            {
                // Cards with a null Id are keyed as 0, and two such cards would make ToDictionary
                // throw on the duplicate key.
                var cards = link.EntityQuery<ProductInspectionCard>().ToList().ToDictionary(x => x.Id.GetValueOrDefault());
                // Search is a case-insensitive substring test on Name. When a search text is
                // given, an operation with a null Name is dropped, since null >= 0 is false. An
                // operation whose card is missing from the dictionary gets a null CardNumber.
                return link.EntityQuery<PICOperation>().ToList()
                    .Where(predicate)
                    .Where(x => string.IsNullOrWhiteSpace(searchFilter) || x.Name?.IndexOf(searchFilter, System.StringComparison.OrdinalIgnoreCase) >= 0)
                    .OrderBy(x => x.CardId).ThenBy(x => x.Lp)
                    .Select(x => new PICOperationItemModel
                    {
                        Id = x.Id.GetValueOrDefault(),
                        Lp = x.Lp,
                        Name = x.Name,
                        CardNumber = x.CardId != null && cards.TryGetValue(x.CardId.Value, out var card) ? card.Number : null,
                        Quantity = x.QuantityCo,
                    }).ToList();
            }
        }
    }
}
