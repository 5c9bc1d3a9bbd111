/*
 * Fetches the statuses available for a record data type straight from the Vendo API through the
 * ProfileManager user context. The API query comes from VendoQueryHelper.GetStatusQuery, and the
 * kind filter is applied to the returned rows before they are converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.Statuses {
    public class StatusOnlineRepository : Repository<Status>, IStatusRepository {
        public IList<Status> GetList() {
            throw new NotImplementedException();
        }

        public IList<Status> GetListForDataType(Allaren.API.DTO.TypDanychRekordu dataType, int? kind) {
            // The kind filter compares RodzajID on the raw API rows before ReadStatus runs, so
            // statuses of other kinds are never converted. A null kind keeps every row. The
            // dataType is passed to ReadStatus as well, so each converted Status can carry the
            // type it was requested for.
            var result = 
                ProfileManager.Instance.Api.VendoUserContext.StatusyStatusy.StatusyDlaTypuDanych(
                    VendoQueryHelper.GetStatusQuery(dataType)
                    )
                    .Where(x => !kind.HasValue || x.RodzajID == kind.Value)
                    .Select(x => x.ReadStatus(dataType))
                    .ToList();

            return result;
        }

        public override bool Delete(Status entity) {
            throw new NotImplementedException();
        }

        public override Status Get(params object[] key) {
            throw new NotImplementedException();
        }

        public override int Upsert(IEnumerable<Status> entities) {
            throw new NotImplementedException();
        }
    }
}
