namespace ELMEVEX.Data.DB.Entity
{
    using System.Collections.Generic;
    using System.Linq;
    using ELMEVEX.Data.DB.Utils;

    /// <summary>
    /// Writes and reads entities through a link.
    /// </summary>
    public static class EntityTable
    {
        public static T GetByKey<T>(IDbLink link, object key) where T : class => link.GetByKey<T>(key);

        /// <summary>Writes the entities: updates or inserts (Upsert), or replaces the rows with their keys (OverrideIt).</summary>
        public static int Update<T>(IDbLink link, IEnumerable<T> entities, DbTableChangerExecuteMode mode) where T : class
        {
            var list = entities.ToList();
            if (mode == DbTableChangerExecuteMode.OverrideIt)
            {
                link.Delete(list);
                return link.InsertReturning(list, true).Count;
            }
            return link.Upsert(list);
        }
    }
}
