/*
 * Reads the dispositions of one product inspection card from the profile database through a link
 * opened for each call and disposed when it ends.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Models;
using TalteZa.Data.Repositories;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Repositories
{
    /// <summary>
    /// The dispositions of the product inspection cards in the profile database (tb_pic_disposition), by date.
    /// </summary>
    [RepositoryExport(false)]
    public class PICDispositionsOfflineRepository : OfflineRepository<PICDisposition, PICDispositionTable>, IPICDispositionsRepository
    {
        public IList<PICDisposition> GetList(PICDispositionFilter filter)
        {
            using (var link = CreateLink())
            {
                // Rows of the card are materialized first, then sorted by Date in memory, so
                // undated dispositions come before dated ones.
                return link.EntityQuery<PICDisposition>().Where(x => x.CardId == filter.ProductInspectionCard).ToList().OrderBy(x => x.Date).ToList();
            }
        }
    }
}
