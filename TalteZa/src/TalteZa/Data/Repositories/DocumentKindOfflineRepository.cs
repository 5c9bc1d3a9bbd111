/*
 * Reads every DocumentKind entity, sorted by Code, through a database link opened per call.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;

namespace TalteZa.Data.Repositories
{
    public class DocumentKindOfflineRepository : OfflineRepository<Entities.DocumentKind, Entities.DocumentKindTable>, IDictionaryRepository<Entities.DocumentKind>
    {
        public IList<Entities.DocumentKind> GetList()
        {
            using (var db = CreateLink())
            {
                // Materializing with ToList before the using block ends keeps the query from
                // running on a disposed link.
                return (from e in db.EntityQuery<Entities.DocumentKind>() orderby e.Code select e).ToList();
            }
        }
    }
}
