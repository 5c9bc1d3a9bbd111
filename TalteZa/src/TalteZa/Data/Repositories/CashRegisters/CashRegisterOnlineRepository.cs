/*
 * Handles cash register entries through the Vendo payments API instead of a local database. Get
 * and GetCurrentState read payments with Lista, GetCashRegisterList returns a lazy paged list, and
 * Upsert sends each entity to Dodaj and copies the returned ID back onto it. GetCurrentState works
 * out balances by loading every payment up to the end of today and summing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vendo.API.Controllers.VendoUser.Platnosci;
using Vendo.API.DTO;
using Vendo.API.DTO.Platnosci;
using Allaren.Data.Integration;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Entities;
using TalteZa.Models.CashRegisters;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.CashRegisters
{
    public class CashRegisterOnlineRepository : Repository<CashRegister>, ICashRegisterRepository, ICashRegisterSummaryRepository
    {        

        public override CashRegister Get(params object[] key)
        {
            // The key's first element must be a boxed int, because it is cast straight to int.
            int id = (int)key[0];

            var query = new PlatnoscZapytanieDTO { PlatnosciID = new[] { id } };
            // Only the listed fields are requested, so fields not in this list are not filled in
            // by the API.
            query.ZwracanePola = new[] { "WalutaID", "Kwota", "RejestrID", "KlientID", "Opis", "DataOperacji", "PozostaloDoRozliczenia", "RozrachunkiID", "Zaksiegowane", "Stan", "Typ" };

            // If no payment matches the id, the result is null.
            var dto = ProfileManager.Instance.Api.VendoUserContext.PlatnosciPlatnosci.Lista(query).Rekordy.FirstOrDefault();
            if (dto == null)
            {
                return null;
            }

            return VendoMapper.ReadCashRegister(dto);
        }

        public IList<CashRegisterListItemModel> GetCashRegisterList(string searchFilter = null, CashRegisterListsFilter filter = null)
        {
            return VendoApiLazyList.Create(
                VendoQueryHelper.GetCashRegisterListQuery(searchFilter, filter),
                (dto, request) => ProfileManager.Instance.Api.VendoUserContext.PlatnosciPlatnosci.Lista(dto, request),
                VendoMapper.ReadCashRegisterListItem);
        }

        /// <summary>
        /// Every entity goes to Dodaj, which adds a new payment. The returned ID replaces the
        /// entity's Id, and the count of entities passed in is returned.
        /// </summary>
        public override int Upsert(IEnumerable<CashRegister> entities)
        {
            foreach (var item in entities)
            {
                var id = ProfileManager.Instance.Api.VendoUserContext.PlatnosciPlatnosci.Dodaj(VendoMapper.CreateCashRegister(item)).ID;
                item.Id = id;
            }

            return entities.Count();
        }

        public void Storno(int cashRegisterId)
        {
            ProfileManager.Instance.Api.VendoUserContext.PlatnosciPlatnosci.Storno(cashRegisterId);
        }

        public List<CashRegisterCurrentStateModel> GetCurrentState(int? registryId)
        {
            // The range runs from DateTime.MinValue to the start of tomorrow, so every payment up
            // to and including today is counted.
            var query=new PlatnoscZapytanieDTO{ OkresOd=DateTime.MinValue.Date, RejestrID=registryId, OkresDo=DateTime.Now.Date.AddDays(1) };
            query.Cursor = true;
            query.Strona = new PorcjaListyDTO();
            query.Strona.Indeks = 0;
            query.Strona.LiczbaRekordow = 100;

            List<PlatnoscDTO> fullList = new List<PlatnoscDTO>();
            while(true)
            {
                var pack=ProfileManager.Instance.Api.VendoUserContext.PlatnosciPlatnosci.Lista(query);
                foreach(var p in pack.Rekordy)
                {
                    fullList.Add(p);
                }

                // Paging stops at the first page that reports fewer than 100 records. With 250
                // payments the pages start at 0, 100 and 200, and the third page, with 50 records,
                // ends the loop.
                if(pack.Strona.LiczbaRekordow < query.Strona.LiczbaRekordow)
                {
                    break;
                }

                query.Strona.Indeks += query.Strona.LiczbaRekordow;
            }

            var result = new List<CashRegisterCurrentStateModel>();
            // Balances are kept apart for each payment form and currency pair.
            foreach (var payment in fullList.GroupBy(x => new { x.FormaPlatnosciKod, x.WalutaKod }))
            {
                decimal earnings=0;
                decimal expenses=0;

                foreach(var settlement in payment)
                {
                    // Cancelled payments are left out of the balance.
                    if(settlement.Stan == StanPlatnosci.Storno)
                    {
                        continue;
                    }

                    // Wplywy payments count as earnings; every other type counts as an expense.
                    if(settlement.Typ==PlatnosciTyp.Wplywy)
                    {
                        earnings += settlement.Kwota;
                    }
                    else
                    {
                        expenses += settlement.Kwota;
                    }
                }

                // The balance is earnings minus expenses; for example 500 in and 120 out give 380.
                result.Add(new CashRegisterCurrentStateModel { Currency = payment.Key.WalutaKod, PaymentForm = payment.Key.FormaPlatnosciKod, Sate = earnings - expenses });
            }

            return result;
        }
    }
}
