/*
 * Reads and sets the statuses attached to a single object through the Vendo API, using the user
 * context from the shared ProfileManager instance. Reading builds a query with VendoQueryHelper
 * and converts each returned record with ReadObjectStatus. Writing sends one status change per
 * entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vendo.API.DTO;
using Vendo.API.DTO.Statusy;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.Statuses {
  public class ObjectStatusOnlineRepository :
    Allaren.Data.Repositories.Repository<ObjectStatus>,
    IObjectStatusRepository {

    /// <summary>
    /// Returns every status record for the object with this data type and id, in the order the API
    /// returns them.
    /// </summary>
    public IList<ObjectStatus> GetList(TypDanychRekordu objectDataType, int objectId) {
      var statusyObiektu = ProfileManager.Instance.Api.VendoUserContext.StatusyStatusy.StatusyObiektu(
        VendoQueryHelper.GetStatusesForObjectQuery(objectDataType, objectId)
      );

      return
        statusyObiektu
        .Rekordy
        .Select(x => x.ReadObjectStatus())
        .ToList();
    }

    /// <summary>
    /// Each entity becomes its own UstawStatus call with the object type, object id, status id and
    /// description. The return value counts only the calls that reported success, so with three
    /// entities and one refusal it returns 2.
    /// </summary>
    public override int Upsert(IEnumerable<ObjectStatus> entities) {
      var result = 0;

      foreach (var entity in entities) {
        var status = ProfileManager.Instance.Api.VendoUserContext.StatusyStatusy.UstawStatus(
          new StatusUstawienieDTO() {
            TypDanych = entity.ObjectDataType,
            ObiektID = entity.ObjectId,
            StatusID = entity.StatusId,
            Opis = entity.Description,
          }
        );

        if (status)
          result++;
      }
      
      return result;
    }

    public override ObjectStatus Get(params object[] key) {
      throw new NotImplementedException();
    }

    public override bool Delete(ObjectStatus entity) {
      throw new NotImplementedException();
    }
  }
}
