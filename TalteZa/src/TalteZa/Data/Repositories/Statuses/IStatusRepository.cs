/*
 * Status repository that is also a dictionary repository, listing statuses per data type,
 * optionally narrowed by kind.
 */
using Allaren.Data.Repositories;
using Vendo.API.DTO;
using TalteZa.Entities;
using System.Collections.Generic;

namespace TalteZa.Data.Repositories.Statuses
{
    public interface IStatusRepository : IRepository<Status>, IDictionaryRepository<Status>
    {
        IList<Status> GetListForDataType(TypDanychRekordu dataType, int? kind = null);
    }
}
