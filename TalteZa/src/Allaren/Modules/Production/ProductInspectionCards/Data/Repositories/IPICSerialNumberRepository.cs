/*
 * Contract for loading one serial number of a product inspection card asynchronously by key and
 * listing the serial numbers of one card.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Repositories
{
    public interface IPICSerialNumberRepository : IRepository
    {
        Task<PICSerialNumber> Get(object key);

        IList<PICSerialNumber> ListSerialNumbers(int cardId);
    }
}
