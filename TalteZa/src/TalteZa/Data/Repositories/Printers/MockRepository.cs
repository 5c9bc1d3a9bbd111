/*
 * An in-memory repository that keeps entities in a list instead of a database, so it can stand in
 * for a real store. Upsert assigns ids from a static counter, and Get and Delete look entities up
 * by that id.
 */
using System.Collections.Generic;
using System.Linq;
using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories.Printers {
  public class MockRepository<TEntity> : Repository<TEntity>
    where TEntity : class, ILogicEntity {

    /// <summary>
    /// A static field in a generic class exists once per closed type, so every
    /// MockRepository&lt;Printer&gt; shares one sequence, separate from other entity types.
    /// Pre-increment makes the first id 1.
    /// </summary>
    protected static int s_idCounter = 0;
    protected virtual IList<TEntity> Mocks { get; } = new List<TEntity>();

    public IList<TEntity> GetList() {
      // ToList returns a new list, so callers can change the result without touching Mocks.
      return Mocks.ToList();
    }

    public override TEntity Get(params object[] key) {
      // Only the first key part is used, and it must be a boxed int or the cast throws.
      var id = (int)key[0];
      return Mocks.FirstOrDefault(x => x.Id == id);
    }

    public override int Upsert(IEnumerable<TEntity> entities) {
      foreach (var entity in entities) {
        if (entity.Id.HasValue) {
          var original = Get(entity.Id.Value);
          // If no stored entity has this id, Remove gets null and nothing is removed, but the
          // entity is still added below.
          Mocks.Remove(original);
          Mocks.Add(entity);

        } else {
          entity.Id = ++s_idCounter;
          Mocks.Add(entity);
        }
      }
      
      // This counts every input entity, whether it was inserted or replaced.
      return entities.Count();
    }

    public override bool Delete(TEntity entity) {
      var item = Mocks.FirstOrDefault(x => x.Id == entity.Id);
      if (item != null) {
        Mocks.Remove(item);
        return true;
      } else {
        return false;
      }
    }
  }
}
