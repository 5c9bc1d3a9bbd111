/*
 * Contract for loading one product inspection card asynchronously by key and listing card rows by
 * a ProductInspectionCardFilter plus search text; ProductInspectionCardItemModel.GetModel calls
 * Get.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Models;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Repositories
{
    public interface IProductInspectionCardRepository : IRepository
    {
        Task<ProductInspectionCard> Get(object key);

        IList<ProductInspectionCardItemModel> List(ProductInspectionCardFilter filter, string searchFilter);
    }
}
