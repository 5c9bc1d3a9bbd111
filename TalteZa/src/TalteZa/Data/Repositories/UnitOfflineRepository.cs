/*
 * Reads every Unit entity through a database link opened per call, ordered by Code.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;

namespace TalteZa.Data.Repositories
{
    public class UnitOfflineRepository : OfflineRepository<Entities.Unit, Entities.UnitTable>,
        IDictionaryRepository<Entities.Unit>
    {
        public IList<Entities.Unit> GetList()
        {
            using (var db = CreateLink())
            {
                // ToList executes the query before the using block disposes the link.
                return (from e in db.EntityQuery<Entities.Unit>() orderby e.Code select e).ToList();
            }
        }
    }
}
