namespace Allaren.Data.Repositories
{
    using System.Collections.Generic;

    /// <summary>
    /// A repository of entities of type <typeparamref name="TEntity"/>: in the local database or on the server.
    /// </summary>
    public interface IRepository<TEntity> : IRepository
    {
        /// <summary>The entity with the key, or null.</summary>
        new TEntity Get(params object[] key);

        /// <summary>Inserts or updates the entities; returns how many.</summary>
        int Upsert(IEnumerable<TEntity> entities);

        int Upsert(TEntity entity);

        bool Delete(TEntity entity);
    }
}
