/*
 * Reads every Currency entity through a database link opened per call, ordered by Code.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;

namespace TalteZa.Data.Repositories
{
    public class CurrencyOfflineRepository : OfflineRepository<Entities.Currency, Entities.CurrencyTable>, IDictionaryRepository<Entities.Currency>
    {
        public IList<Entities.Currency> GetList()
        {
            using (var db = CreateLink())
            {
                // ToList runs inside the using block, so the query executes before the link is
                // disposed.
                return (from e in db.EntityQuery<Entities.Currency>() orderby e.Code select e).ToList();
            }
        }
    }
}
