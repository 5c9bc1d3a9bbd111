/*
 * Reads every EventKind entity through a database link opened per call, ordered by Code.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;

namespace TalteZa.Data.Repositories
{
    public class EventKindOfflineRepository : OfflineRepository<Entities.EventKind, Entities.EventKindTable>,
        IDictionaryRepository<Entities.EventKind>
    {
        public IList<Entities.EventKind> GetList()
        {
            using (var db = CreateLink())
            {
                // ToList materializes the results while the link from CreateLink is still open.
                return (from e in db.EntityQuery<Entities.EventKind>() orderby e.Code select e).ToList();
            }
        }
    }
}
