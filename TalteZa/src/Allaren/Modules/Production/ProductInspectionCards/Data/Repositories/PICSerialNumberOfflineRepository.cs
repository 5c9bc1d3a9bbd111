/*
 * Reads the serial numbers stored for product inspection cards through the offline repository
 * base. It offers a synchronous list for each card and an asynchronous Get for callers that go
 * through the interface.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ELMEVEX.Data.DB;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using TalteZa.Data.Repositories;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Repositories
{
    /// <summary>
    /// The serial numbers of the products of the product inspection cards in the profile database (tb_pic_serial_number).
    /// </summary>
    [RepositoryExport(false)]
    public class PICSerialNumberOfflineRepository : OfflineRepository<PICSerialNumber, PICSerialNumberTable>, IPICSerialNumberRepository
    {
        /// <summary>
        /// The interface expects a task, so the synchronous base Get runs at once and its result is
        /// wrapped in an already completed task.
        /// </summary>
        Task<PICSerialNumber> IPICSerialNumberRepository.Get(object key) => Task.FromResult(Get(key));

        public IList<PICSerialNumber> ListSerialNumbers(int cardId)
        {
            using (var link = CreateLink())
            {
                // The query filters by card, and the loaded list is then sorted by SerialNumber in
                // memory. A card with no serial numbers gives an empty list.
                return link.EntityQuery<PICSerialNumber>().Where(x => x.CardId == cardId).ToList().OrderBy(x => x.SerialNumber).ToList();
            }
        }
    }
}
