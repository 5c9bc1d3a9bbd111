/*
 * Reads and writes phone numbers through the Allaren CRM phone API instead of a local database.
 * Listing gives a query, a fetch delegate and a mapper to a list helper. Single reads, searches,
 * saves and deletions each call the API directly, with one request per entity or owner ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allaren.API.DTO;
using Allaren.API.DTO.CRM;
using Allaren.Data.Integration;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
    public class PhoneNumberOnlineRepository : Repository<PhoneNumber>, IPhoneNumberRepository
    {
        public IList<PhoneNumberListItemModel> GetList(TypDanychRekordu connectedObjectType, int[] connectedObjectIDs)
        {
            // The helper supplies the request argument each time it invokes the delegate, and
            // ReadPhoneNumberListItem converts each TelefonDTO.
            return AllarenApiLazyList.Create<PhoneNumberListItemModel, TelefonDTO, TelefonZapytanieDTO>(
                  AllarenQueryHelper.GetPhoneNumberListOnlineQuery(connectedObjectType, connectedObjectIDs),
                        (dto, request) => { return ProfileManager.Instance.Api.AllarenUserContext.CRMTelefony.Lista(dto, request); },
                        AllarenMapper.ReadPhoneNumberListItem);
        }

        public override PhoneNumber Get(params object[] key)
        {
            var id = (int)key[0];

            TelefonDTO dto = ProfileManager.Instance.Api.AllarenUserContext.CRMTelefony.Lista(AllarenQueryHelper.GetPhoneNumberCardQuery(id)).Rekordy.FirstOrDefault();
            // An unknown ID gives null rather than an exception.
            if (dto == null)
                return null;

            return AllarenMapper.ReadPhoneNumber(dto);
        }

        public override int Upsert(IEnumerable<PhoneNumber> entities)
        {
            foreach(var entity in entities)
            {
                // IsInAllaren decides whether to update an existing record or add a new one, each
                // as a separate API call.
                if (entity.IsInAllaren())
                    ProfileManager.Instance.Api.AllarenUserContext.CRMTelefony.Aktualizuj(AllarenMapper.UpdatePhoneNumber(entity));
                else
                    ProfileManager.Instance.Api.AllarenUserContext.CRMTelefony.Dodaj(AllarenMapper.CreatePhoneNumber(entity));
            }
            
            // The count is the number of entities passed in, not a value returned by the API.
            // Counting enumerates the sequence a second time.
            return entities.Count();
        }

        public void DeleteByConnectedObjectType(TypDanychRekordu connectedObjectType, int[] connectedObjectIDs)
        {
            // One delete call is made per owner ID, with no transaction, so a failure partway
            // through leaves the earlier deletions in place.
            foreach (var id in connectedObjectIDs)
            {
                ProfileManager.Instance.Api.AllarenUserContext.CRMTelefony.Usun(new TelefonUsuniecieDTO()
                {
                    ObiektPowiazany = new TIDDTO()
                    {
                        DataType = connectedObjectType,
                        ID = id
                    }
                });
            }
        }

        public IList<PhoneNumberConnectedObject> GetConnectedObjects(string phone, TypDanychRekordu[] dataTypes)
        {
            // The given number is sent as the normalized number, and the data type filter is
            // passed through to the server.
            TelefonSzukanyWynikDTO[] result = ProfileManager.Instance.Api.AllarenUserContext.CRMTelefony.Szukaj(new TelefonSzukanyDTO()
            {
                NumerZnormalizowany = phone,
                TypyDanych = dataTypes
            }).Rekordy;

            return result.Select(x => AllarenMapper.ReadPhoneNumberConnectedObject(x)).ToList();
        }

        public override bool Delete(PhoneNumber entity)
        {
            throw new NotImplementedException();
        }
    }
}
