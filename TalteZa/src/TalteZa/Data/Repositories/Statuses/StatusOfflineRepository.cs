/*
 * Reads statuses from the local offline store. GetList loads the whole table in a fixed order, and
 * GetListForDataType filters that result in memory by data type and kind.
 */
using System.Collections.Generic;
using System.Linq;
using Vendo.API.DTO;
using TalteZa.Data.Integration;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories.Statuses {
    internal class StatusOfflineRepository : OfflineRepository<Status, StatusTable>, IDictionaryRepository<Status>, IStatusRepository {
        public IList<Status> GetList()
        {
            using (var db = CreateLink())
            {
                // Sorting by KindId and then Lp groups statuses by kind and orders them by Lp
                // within each kind.
                return
                    db.EntityQuery<Status>()
                    .OrderBy(x => x.KindId)
                    .ThenBy(x => x.Lp)
                    .ToList();
            }
        }

        public IList<Status> GetListForDataType(TypDanychRekordu dataType, int? kind)
        {
            // A null kind keeps every kind for the data type. With kind 2, only rows whose KindId
            // is 2 remain. The order from GetList is kept.
            return
                GetList()
                .Where(
                    x =>
                        x.EDataType == dataType
                        && (!kind.HasValue || kind.Value == x.KindId)
                )
                .ToList();
        }
    }
}
