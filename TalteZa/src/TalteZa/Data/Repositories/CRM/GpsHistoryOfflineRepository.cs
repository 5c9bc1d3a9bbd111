/*
 * Keeps GpsHistory entities in the local GpsHistoryTable through the inherited OfflineRepository
 * operations and implements the same IGpsHistoryRepository interface as
 * GpsHistoryOnlineRepository.
 */
using System;
using System.Collections.Generic;
using Vendo.API.DTO;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.Gps;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.CRM
{
    public class GpsHistoryOfflineRepository : OfflineRepository<GpsHistory, GpsHistoryTable>, IGpsHistoryRepository
    {
        public ((double, double)? pinPosition, IList<GpsHistoryItemModel> list) GetGpsHistoryRelativeList(TIDDTO objectTid, TIDDTO relativeObjectTid)
        {
            throw new NotImplementedException();
        }
    }
}
