/*
 * Repository interface for EventReference records; GetByRef takes a record's data type and ID and
 * returns a list of them.
 */
using System.Collections.Generic;
using Vendo.API.DTO;
using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories.CRM
{
    /// <summary>
    /// Repozytorium powiązań zdarzeń z obiektami.
    /// </summary>
    public interface IEventReferenceRepository : IRepository<EventReference>
    {
        IList<EventReference> GetByRef(TypDanychRekordu refType, int refId);
    }
}
