/*
 * Reads and writes client persons through the AllarenApi client-person endpoint. The list call
 * returns a lazy list that runs the list query through the API and maps each record, while
 * single-card and display reads run a filtered list query and map the records returned. Upsert
 * decides per entity whether to add or update it remotely.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allaren.API.DTO;
using Allaren.API.DTO.CRM;
using Allaren.Data.Integration;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Data.Repositories.CRM;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
  public class ClientPersonOnlineRespository : Repository<ClientPerson>, IClientPersonRepository
  {
    public IList<ClientPersonListItemModel> GetClientPersonList(int clientId, ClientPeopleListFilter filter = null)
    {
      return AllarenApiLazyList.Create(
        AllarenQueryHelper.GetClientPersonOnlineListQuery(clientId, filter),
        (dto, request) => AllarenApi.CRMOsobyKlienta.Lista(dto, request),
        AllarenMapper.ReadClientPersonListItem
      );
    }

    public override ClientPerson Get(params object[] key)
    {
      // Only the first key is used, and it must be a boxed int or the cast throws.
      var mainId = (int) key[0];
      var item = AllarenApi.CRMOsobyKlienta.Lista(AllarenQueryHelper.GetClientPersonOnlineCardQuery(mainId))
        .Rekordy.FirstOrDefault();
      // A query that matches nothing yields null rather than an exception.
      if (item is null) return null;
      return item.ReadClientPerson();
    }

    public ClientPerson[] GetDisplays(params object[] keys)
    {
      // Every key must be a boxed int, because Cast<int> throws on any other type; the result
      // follows the order of the returned records.
      var items = AllarenApi.CRMOsobyKlienta.Lista(AllarenQueryHelper.GetClientPersonDisplay(keys.Cast<int>().ToArray()))
        .Rekordy;
      return items.Select(AllarenMapper.ReadClientPersonDisplay).ToArray();
    }

    public override int Upsert(IEnumerable<ClientPerson> entities)
    {
      foreach (var entity in entities)
      {
        // The connection's active flag is copied from the entity before saving, so both are sent
        // in the same state.
        if (entity.Connection != null) entity.Connection.IsActive = entity.IsActive;

        if (!entity.IsInAllaren())
        {
          var clientPersonId = AllarenApi.CRMOsobyKlienta.Dodaj(entity.CreateClientPerson()).ID;
          // The ID assigned by the API is written back into the entity, so callers see the new
          // key.
          entity.Id = clientPersonId;
        }
        else
        {
          AllarenApi.CRMOsobyKlienta.Aktualizuj(entity.UpdateClientPerson());
        }
      }

      // Count enumerates entities a second time, so a lazy sequence is evaluated twice.
      return entities.Count();
    }
  }
}
