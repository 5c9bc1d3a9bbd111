/*
 * Contract for listing the dispositions that match a PICDispositionFilter; the offline
 * implementation returns one card's dispositions ordered by date.
 */
using System.Collections.Generic;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Models;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Repositories
{
    public interface IPICDispositionsRepository : IRepository
    {
        IList<PICDisposition> GetList(PICDispositionFilter filter);
    }
}
