using System;
using System.Collections.Generic;
using Vendo.API.DTO;

namespace Allaren.Data.Repositories
{
    /// <summary>
    /// The base of the online repositories: they read and write the records through the remote API and override the
    /// operations they support; the others are not supported.
    /// </summary>
    public class Repository<TEntity> : IRepository<TEntity>
    {
        /// <summary>The data type of the records, where the repository serves one (dictionaries of basic data).</summary>
        public virtual TypDanychRekordu? DataType => null;

        object IRepository.Get(params object[] key)
        {
            return Get(key);
        }

        public virtual TEntity Get(params object[] key)
        {
            throw new NotSupportedException($"{GetType().Name}: Get");
        }

        public int Upsert(TEntity entity)
        {
            return Upsert(new[] { entity });
        }

        public virtual int Upsert(IEnumerable<TEntity> entities)
        {
            throw new NotSupportedException($"{GetType().Name}: Upsert");
        }

        public virtual bool Delete(TEntity entity)
        {
            throw new NotSupportedException($"{GetType().Name}: Delete");
        }

        /// <summary>Called before a record is written.</summary>
        protected virtual void OnUpdating(TEntity entity)
        {
        }

        /// <summary>Called after a record is written.</summary>
        protected virtual void OnUpdated(TEntity entity)
        {
        }
    }
}
