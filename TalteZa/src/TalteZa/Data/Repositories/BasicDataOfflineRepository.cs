/*
 * Serves one category of basic data records from the local database, returned sorted by Code. The
 * category is the type given to the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using Allaren.API.DTO;
using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories
{
    public class BasicDataOfflineRepository : OfflineRepository<BasicData, BasicDataTable>, IDictionaryRepository<BasicData>
    {
        public override TypDanychRekordu? DataType { get; }

        public BasicDataOfflineRepository(TypDanychRekordu type)
        {
            DataType = type;
        }


        public IList<BasicData> GetList()
        {
            // DataType is set once from a non-nullable argument, so Value cannot throw. Rows are
            // matched against its int value.
            int type = (int)DataType.Value;
            using (IDbLink link = CreateLink())
            {
                return link.EntityQuery<BasicData>().Where(x => x.DataType == type).OrderBy(x => x.Code).ToList();
            }
        }
    }
}
