/*
 * Data access contract for ObjectStatus records, listing those of one object named by data type
 * and id.
 */
using Allaren.Data.Repositories;
using Vendo.API.DTO;
using TalteZa.Entities;
using System.Collections.Generic;

namespace TalteZa.Data.Repositories.Statuses
{
    public interface IObjectStatusRepository : IRepository<ObjectStatus>
    {
        IList<ObjectStatus> GetList(TypDanychRekordu objectDataType, int objectId);
    }
}
