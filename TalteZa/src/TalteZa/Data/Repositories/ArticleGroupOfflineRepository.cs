/*
 * Loads all article groups from the local database, ordered by Code.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories
{
    public class ArticleGroupOfflineRepository : OfflineRepository<ArticleGroup, ArticleGroupTable>, IDictionaryRepository<ArticleGroup>
    {
        public IList<ArticleGroup> GetList()
        {
            using(var link = CreateLink())
            {
                // ToList runs the query before the link is disposed at the end of the using block.
                return link.EntityQuery<ArticleGroup>().OrderBy(x => x.Code).ToList();
            }
        }
    }
}
