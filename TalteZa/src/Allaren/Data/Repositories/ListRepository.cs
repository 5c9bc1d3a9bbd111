using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Modules.CRM.Clients.Data.Repositories;

namespace Allaren.Data.Repositories
{
    /// <summary>
    /// The base of the asynchronous repositories whose lists are read page by page (<see cref="GetListBase"/>):
    /// an entity by its key, the list of list items for the list's arguments, insert/update and delete.
    /// </summary>
    public abstract class ListRepository<TEntity, TListItem, TArgs> : IRepository
        where TEntity : class, ILogicEntity
        where TArgs : ListArgs
    {
        public abstract Task<TEntity> Get(object key);

        protected abstract IList<TListItem> GetListBase(ListArgs args);

        public abstract Task UpsertCore(TEntity entity);

        public virtual Task<bool> Delete(TEntity entity) => Task.FromResult(false);

        object IRepository.Get(params object[] key) => Get(key?.FirstOrDefault()).GetAwaiter().GetResult();
    }
}
