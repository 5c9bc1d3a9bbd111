/*
 * Looks up EventReference rows in the local EventReferenceTable that point at one record, given by
 * its data type and id.
 */
using System.Collections.Generic;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using Vendo.API.DTO;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.CRM;

namespace TalteZa.Data.Repositories.CRM
{
    public class EventReferenceOfflineRepository : OfflineRepository<EventReference, EventReferenceTable>, IEventReferenceRepository
    {
        public IList<EventReference> GetByRef(TypDanychRekordu refType, int refId)
        {
            var query = new SqlQuerySelect();
            var ent1 = query.From.Add<EventReferenceTable>("evr");

            // Columns are aliased with EventReference property names so ToObjects can fill the
            // entities. Both ReferenceId and ReferenceType must match, and the list is built
            // inside the using block while the link is still open.
            query.Select.Add(ent1.Id, nameof(EventReference.Id));
            query.Select.Add(ent1.ReferenceType, nameof(EventReference.ReferenceType));
            query.Select.Add(ent1.ReferenceId, nameof(EventReference.ReferenceId));
            query.Select.Add(ent1.EventId, nameof(EventReference.EventId));
            
            query.Where.AddEquals(ent1.ReferenceId, SqlExpression.Argument(refId));
            query.Where.AddEquals(ent1.ReferenceType, SqlExpression.Argument(refType));

            using (var link = DbManager.CreateLink())
            {
                return link.Execute(query).ToObjects<EventReference>();
            }
        }
    }
}
