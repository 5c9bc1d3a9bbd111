/*
 * Repository base for entities stored in the central database. Every link it opens comes from
 * CentralDbManager.CreateLink.
 */
using ELMEVEX.Data.DB;
using Allaren.Logic;
using ELMEVEX.Data;

namespace Allaren.Data.Repositories
{
    public class CentralDbRepository<TEntity> : DbRepository<TEntity> where TEntity : class
    {
        protected override IDbLink CreateLink() => CentralDbManager.CreateLink();
    }
}
