/*
 * Contract for product inspection card operations: load one entity asynchronously, list rows for a
 * card or by a filter plus search text, and upsert one entity.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Models;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Repositories
{
    public interface IPICOperationRepository : IRepository
    {
        Task<PICOperation> Get(object key);

        /// <summary>The operations of the product inspection card <paramref name="cardId"/>.</summary>
        IList<PICOperationItemModel> List(int cardId);

        /// <summary>
        /// In the offline implementation a null filter lists every operation, and searchFilter
        /// matches within the operation name.
        /// </summary>
        IList<PICOperationItemModel> List(PICOperationFilter filter, string searchFilter);

        Task Upsert(PICOperation entity);
    }
}
