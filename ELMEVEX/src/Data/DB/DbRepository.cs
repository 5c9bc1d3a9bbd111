/*
 * Stores and removes entities of one table through a link that each method opens with CreateLink
 * and disposes before it returns. Writes run inside a transaction begun on that link, with the
 * virtual On... hooks called around each entity or list. The transaction commits only after every
 * step has succeeded, so an exception from a hook or from the link leaves it to roll back when it
 * is disposed. Reads use a link without a transaction.
 */
namespace ELMEVEX.Data.DB
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Allaren.Data.Repositories;
    using ELMEVEX.Data.DB.Entity;
    using ELMEVEX.Sql;

    /// <summary>
    /// A repository of entities kept in a database table (see <see cref="EntityTableInfo{T}"/>).
    /// Each write runs in one transaction, with the On... hooks around each entity.
    /// </summary>
    public abstract class DbRepository<TEntity> : IRepository<TEntity> where TEntity : class
    {
        /// <summary>
        /// Every public method here calls this once and disposes the link at the end of its using
        /// block, so no link outlives a call.
        /// </summary>
        protected abstract IDbLink CreateLink();

        object IRepository.Get(params object[] key) => Get(key);

        public int Upsert(TEntity entity) => Upsert(new[] { entity });

        public virtual TEntity Get(params object[] key)
        {
            // A single key value is passed bare so that GetByKey can wrap it, e.g. Get(5) passes
            // 5; two or more values, e.g. Get(1, 2), pass the whole object[] that a key of several
            // columns needs.
            using (var link = CreateLink())
                return link.GetByKey<TEntity>(key.Length == 1 ? key[0] : key);
        }

        public virtual int Upsert(IEnumerable<TEntity> entities)
        {
            // Counts the entities handed to the link, not the rows the link reports as changed.
            int count = 0;
            using (var link = CreateLink())
            using (var tx = link.Begin())
            {
                foreach (var entity in entities)
                {
                    OnUpdating(entity);
                    // Each entity goes to the link alone, so each hook runs right before and right
                    // after that entity's own write.
                    link.Upsert(new[] { entity });
                    OnUpdated(entity);
                    count++;
                }
                // Reached only when every entity was written; an exception skips it, and disposing
                // tx rolls back all the writes of this call.
                tx.Commit();
            }
            return count;
        }

        public virtual bool Delete(TEntity entity)
        {
            int affected;
            using (var link = CreateLink())
            using (var tx = link.Begin())
            {
                OnDeleting(entity);
                affected = link.Delete(new[] { entity });
                OnDeleted(entity);
                tx.Commit();
            }
            // False when the link reported that no row was deleted, i.e. no row had the entity's
            // key.
            return affected > 0;
        }

        /// <summary>The keys of all the rows.</summary>
        public int[] GetIds()
        {
            // Only the first key column is selected, and its values are read as int.
            var info = EntityTableInfo<TEntity>.Instance;
            using (var link = CreateLink())
                return link.ExecuteColumnScalars<int>($"SELECT {info.PrimaryKey[0].Name} FROM {info.TableFullName}").ToArray();
        }

        /// <summary>
        /// Deletes the rows with the keys (null: all rows); with <paramref name="deleteFromOffline"/> the rows with the keys
        /// stay and all the others are deleted.
        /// </summary>
        public int DeleteList(int[] ids, bool deleteFromOffline = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            var info = EntityTableInfo<TEntity>.Instance;
            var query = new SqlQueryDelete(info.TableFullName);
            // With null ids the query has no WHERE and deletes every row. Otherwise it matches the
            // first key column against ids, and deleteFromOffline negates the match: e.g. ids {1,
            // 2} with deleteFromOffline deletes every row except 1 and 2.
            if (ids != null)
            {
                var condition = SqlExpression.In(query.From.Column(info.PrimaryKey[0].Name), ids);
                query.Where.Add(deleteFromOffline ? SqlExpression.Not(condition) : condition);
            }
            int affected;
            using (var link = CreateLink())
            using (var tx = link.Begin())
            {
                // Cancellation is checked once, after the transaction has begun and before the
                // delete runs; the token is not passed to the statement.
                cancellationToken.ThrowIfCancellationRequested();
                affected = link.ExecuteNonQuery(query);
                // The hook runs inside the transaction, so an exception from it rolls back the
                // delete.
                OnDeletedList(ids, deleteFromOffline);
                tx.Commit();
            }
            return affected;
        }

        /// <summary>
        /// The hooks do nothing here; a derived class overrides them to act inside the transaction
        /// of the write.
        /// </summary>
        protected virtual void OnUpdating(TEntity entity)
        {
        }

        protected virtual void OnUpdated(TEntity entity)
        {
        }

        protected virtual void OnDeleting(TEntity entity)
        {
        }

        protected virtual void OnDeleted(TEntity entity)
        {
        }

        protected virtual void OnDeletedList(int[] keys, bool except = false)
        {
        }
    }
}
