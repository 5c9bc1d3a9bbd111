/*
 * Reads bank registers from the Allaren API. GetList requests every register of the Kasa type in
 * one list call and maps each one, while Get looks up a single register by its numeric ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allaren.API.DTO.Platnosci;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
    public class BankRegisterOnlineRepository : Repository<BankRegister>, IDictionaryRepository<BankRegister>
    {
        public IList<BankRegister> GetList()
        {
            List<BankRegister> result = new List<BankRegister>();

            // Only the Kasa type is requested, so no other register kinds appear in the list.
            // Request logging is turned off for this call.
            AllarenSynchronizeHelper.ReadApiListSimple(
                new BankKasaZapytanieDTO() { Typy = new eTypBankKasa[] { eTypBankKasa.Kasa } },
                dto => ProfileManager.Instance.Api.AllarenUserContext.PlatnosciKasaBank.Lista(dto),
                dtos => { result.AddRange(dtos.Select(x => AllarenMapper.ReadBankRegister(x))); },
                logRequest: false
            );

            return result;
        }

        public override BankRegister Get(params object[] key)
        {
            // The first key must be a boxed int; any other type throws InvalidCastException.
            int id = (int)key[0];

            var response = ProfileManager.Instance.Api.AllarenUserContext.PlatnosciKasaBank.Lista(new BankKasaZapytanieDTO() { ID = new[] { id } });

            var dto = response.Rekordy.FirstOrDefault();
            // A missing record raises an exception here, whereas PhoneNumberOnlineRepository.Get
            // returns null in the same case.
            if (dto == null)
            {
                throw new Exception("Nie znaleziono rekordu");
            }

            return AllarenMapper.ReadBankRegister(dto);
        }

        public override int Upsert(IEnumerable<BankRegister> entities)
        {
            throw new NotImplementedException();
        }

        public override bool Delete(BankRegister entity)
        {
            throw new NotImplementedException();
        }
    }
}
