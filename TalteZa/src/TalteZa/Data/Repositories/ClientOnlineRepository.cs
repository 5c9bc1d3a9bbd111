/*
 * Reads and writes CRM clients through the Allaren API. Get combines a client's card query with
 * its RODO agreement, and Upsert adds records that have no server ID after a NIP duplicate check
 * and updates the rest. The list, payment-info and display methods each build a query with
 * AllarenQueryHelper and map the returned records. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allaren.API.DTO;
using Allaren.API.DTO.CRM;
using Allaren.API.DTO.ExWejscie;
using Allaren.Data.Integration;
using Allaren.Data.Repositories;
using TalteZa.Data.Helpers;
using TalteZa.Data.Integration;
using TalteZa.Data.Repositories.CRM;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Logic.Models;
using TalteZa.Models.CRM;
using TalteZa.Modules.UserFields;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
  public class ClientOnlineRepository : Repository<Client>, IClientRepository, IDisplayRepository<Client>
  {
    public override Allaren.API.DTO.TypDanychRekordu? DataType => Allaren.API.DTO.TypDanychRekordu.Klient;

    public override Client Get(params object[] key)
    {
      // The first key must be a boxed int client ID; any other type makes the cast throw.
      var mainId = (int) key[0];

      var item = AllarenApi.CRMKlienci.Lista(AllarenQueryHelper.GetClientOnlineCardQuery(mainId))
        .UserFields(this).Rekordy.FirstOrDefault();
      // Null when the card query returns no record; the RODO query is then skipped.
      if (item is null) return null;

      // The RODO agreement is looked up with record type KlientKlient and the same ID, and is
      // attached only when a record comes back.
      var rodoItem = AllarenApi.CRMRodo.Lista(
        AllarenQueryHelper.GetRodoAggrementsOnlineListQuery(TypDanychRekordu.KlientKlient, mainId)
      ).UserFields(this).Rekordy.FirstOrDefault();
      var returnValue = item.ReadClient();
      if (rodoItem != null)
        returnValue.RodoAgreement = rodoItem.ReadRodoAgreement();
      return returnValue;
    }

    public Client FindByIdentityService(string nip, string regon)
    {
      var allarenItem = AllarenApi.CRMKlienci.PobierzZGus(new KlientZGusSzukanyDTO
      {
        Nip = nip,
        Regon = regon,
      });
      // A null result from the GUS lookup throws instead of returning null, unlike Get.
      if (allarenItem is null)
        throw new Exception("Nie znaleziono rekordu");
      return allarenItem.ReadClient();
    }

    public override int Upsert(IEnumerable<Client> entities)
    {
      foreach (var entity in entities)
      {
        // IsInAllaren is true only for a positive ID, so entities with a null, zero or negative
        // temporary ID are added and the rest are updated.
        if (!entity.IsInAllaren())
        {
          // Walidacja po NIP
          if (!string.IsNullOrWhiteSpace(entity.Nip))
          {
            var investigationResult =
              AllarenApi.CRMKlienci.Szukaj(new KlientSzukanyDTO
              {
                NIP = entity.Nip,
              });
            // Any non-null search result counts as a duplicate; the exception stops the loop, and
            // entities earlier in the sequence stay saved.
            if (investigationResult != null)
              throw new Exception("Istnieje już klient o takim samym numerze NIP");
          }

          if (SettingsManager.Current.AgentId.HasValue)
            entity.EmployeeAttendantId = SettingsManager.Current.AgentId.Value;

          var clientId = AllarenApi.CRMKlienci.Dodaj(entity.CreateClient()).ID;
          // The server's new ID replaces the entity's ID, so later IsInAllaren checks see the
          // entity as saved.
          entity.Id = clientId;
        }
        else
        {
          AllarenApi.CRMKlienci.Aktualizuj(entity.UpdateClient());
        }
      }

      // The count of entities passed in, whichever branch each one took.
      return entities.Count();
    }


    public IList<ClientListItemModel> GetClientList(
      string searchFilter = null,
      ClientListFilter filter = null,
      ClientListCondition condition = null)
    {
      return AllarenApiLazyList.Create(
        AllarenQueryHelper.GetClientOnlineListQuery(searchFilter, filter, condition),
        (dto, request) => AllarenApi.CRMKlienci.Lista(dto, request),
        AllarenMapper.ReadClientListItem
      );
    }

    public IList<ClientLiabialitiesItemModel> GetLiabilitiesList(int clientId)
    {
      return ClientListHelper.GetLiabilitiesList(clientId);
    }

    public (ClientDocumentInfo, ClientDocumentInfo) GetPaymentInfo(int clientID, bool isBuyer)
    {
      var item = AllarenApi.CRMKlienci.Lista(AllarenQueryHelper.GetClientPaymentInfoQuery(clientID))?.Rekordy?
                   .FirstOrDefault() ??
                 throw new Exception($"Nie znaleziono klienta o ID {clientID}");

      // For a buyer the pair is (client, receiver), otherwise (payer, client), so the client's own
      // info sits first or second by role.
      return isBuyer
        ? (item.ReadClientPaymentInfo(), item.ReadReceiverClientPaymentInfo())
        : (item.ReadPayerClientPaymentInfo(), item.ReadClientPaymentInfo());
    }

    public string GetName(int clientId)
    {
      return GetDisplays(clientId).FirstOrDefault()?.Name;
    }

    public Client[] GetDisplays(params object[] keys)
    {
      // Cast<int> throws for a key boxed as any type other than int, such as a long.
      var items = AllarenApi.CRMKlienci.Lista(AllarenQueryHelper.GetClientDisplayQuery(keys.Cast<int>().ToArray())).Rekordy;
      return items.Select(AllarenMapper.ReadClientDisplay).ToArray();
    }
  }
}
