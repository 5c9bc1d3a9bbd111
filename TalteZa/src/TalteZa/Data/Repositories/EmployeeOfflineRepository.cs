/*
 * Reads the BasicData rows whose DataType is 11, sorted by Name, through a database link opened
 * and disposed per call.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;

namespace TalteZa.Data.Repositories
{
    public class EmployeeOfflineRepository : OfflineRepository<Entities.BasicData, Entities.BasicDataTable>,
        IDictionaryRepository<Entities.BasicData>
    {
        public IList<Entities.BasicData> GetList()
        {
            using (var db = CreateLink())
            {
                // Rows with any other DataType value are left out, and ToList runs before the link
                // is disposed.
                return (from e in db.EntityQuery<Entities.BasicData>() where e.DataType == 11 orderby e.Name select e)
                    .ToList();
            }
        }
    }
}
