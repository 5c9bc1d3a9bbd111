/*
 * Repository of GpsHistory entities whose single query returns, for an object and a related
 * object, history items plus an optional pin position as two doubles.
 */
using System.Collections.Generic;
using Vendo.API.DTO;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.Gps;

namespace TalteZa.Data.Repositories.CRM
{
    public interface IGpsHistoryRepository : IRepository<GpsHistory>
    {
        ((double, double)? pinPosition, IList<GpsHistoryItemModel> list) GetGpsHistoryRelativeList(
            TIDDTO objectTid,
            TIDDTO relativeObjectTid);
    }
}
