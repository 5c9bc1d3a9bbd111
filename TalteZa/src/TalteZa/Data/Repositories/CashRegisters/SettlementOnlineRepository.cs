/*
 * Handles settlements through the Vendo payments API. Delete removes a settlement by id,
 * GetSettlementList returns a lazy paged list, and PreparePayment asks the API to draft a payment
 * for the given documents and maps the draft into an unsaved CashRegister.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vendo.API.DTO.BaseTypes;
using Vendo.API.DTO.Platnosci;
using Allaren.Data.Integration;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.CashRegisters.ViewModels;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.CashRegisters
{
    public class SettlementOnlineRepository : Repository<Settlement>, ISettlementRepository
    {
        public override bool Delete(Settlement entity)
        {
            // A missing Id is sent as 0, and true is returned whatever the API does.
            ProfileManager.Instance.Api.VendoUserContext.PlatnosciPlatnosci.UsunRozliczenie(new RozliczenieUsunZapytanieDTO { RozliczeniaID=new []{entity.Id.GetValueOrDefault()} });
            return true;
        }

        public IList<SettlementListItemModel> GetSettlementList(int? cashRegisterID, int? documentId=null, string searchFilter = null)
        {
            return VendoApiLazyList.Create(
                VendoQueryHelper.GetSettlementListQuery(cashRegisterID, documentId, searchFilter),
                (dto, request) => ProfileManager.Instance.Api.VendoUserContext.PlatnosciPlatnosci.RozliczeniaLista(dto, request),
                VendoMapper.ReadSettlementListItem);
        }

        /// <summary>
        /// Builds the CashRegister only in memory. Each settlement proposed by the API becomes a
        /// Settlement carrying its document id and amount.
        /// </summary>
        public CashRegister PreparePayment(List<int> documentsID)
        {
            PlatnoscNowaDTO newPlatnosc = ProfileManager.Instance.Api.VendoUserContext.PlatnosciPlatnosci.Przygotuj(new PlatnoscPrzygotujZapytanieDTO  { DokumentyID=documentsID.ToArray() });
            CashRegister result = new CashRegister();
            result.Amount = newPlatnosc.Kwota;
            if (newPlatnosc.FormaPlatnosci.ID.HasValue)
            {
                result.PaymentFormId = newPlatnosc.FormaPlatnosci.ID.Value;
            }

            // An inflow side gives a Contribution entry; any other side gives a Draw.
            result.EType = newPlatnosc.Strona == EStrona.Wplyw ? eCashRegisterType.Contribution : eCashRegisterType.Draw;
            if (newPlatnosc.Waluta.ID.HasValue)
            {
                result.CurrencyID = newPlatnosc.Waluta.ID.Value;
            }

            result.Settlements = new List<Settlement>();
            foreach(var settle in newPlatnosc.Rozliczenia)
            {
                result.Settlements.Add(new Settlement { DocumentId=settle.Dokument.ID.Value, Remained=settle.Kwota });
            }

            // The entry date is the local time when the payment is prepared.
            result.EntryDate = DateTime.Now;

            return result;
        }
    }   
}
