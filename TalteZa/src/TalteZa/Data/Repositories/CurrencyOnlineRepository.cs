/*
 * Builds the currency list through the API in two calls. It first enumerates currency records,
 * then requests exchange rates for those record IDs and maps each returned rate to a Currency.
 */
using System.Collections.Generic;
using System.Linq;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
    public class CurrencyOnlineRepository : Repository<Entities.Currency>, IDictionaryRepository<Entities.Currency>
    {
        public IList<Entities.Currency> GetList()
        {
            var currencies = ProfileManager.Instance.Api.SecureContext.DB
                .WyliczRekordy(AllarenQueryHelper.GetBasicDataQuery(Allaren.API.DTO.TypDanychRekordu.WALUTA));

            var result = ProfileManager.Instance.Api.AllarenUserContext.MagazynWaluty.KursyWalut(new Vendo.API.DTO.Magazyn.KursyWalutZapytanieDTO
            {
                Waluty = currencies.Rekordy.Select(x => new Vendo.API.DTO.SzukanyRekordDTO { ID = x.ID }).ToArray(),
            });

            // The result follows result.Kursy, so its count and order depend on that response
            // rather than on the enumerated records.
            return result.Kursy.Select(x => AllarenMapper.ReadCurrency(x)).ToList();
        }
    }
}
