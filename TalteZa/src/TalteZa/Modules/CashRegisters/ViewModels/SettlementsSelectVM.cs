/*
 * Fills a settlement picker in its constructor. It asks the remote Api for one contractor's
 * settlements in Rozrachunek mode, then turns each returned record into a Settlement and adds it
 * as a SettlementsSelectItemVM. The call is synchronous, so Items is filled before construction
 * returns.
 */
using Allaren.API.DTO.Platnosci;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using TalteZa.Data;
using TalteZa.Entities;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
    public class SettlementsSelectVM : SelectDisplayVM<SettlementsSelectItemVM>
    {
        public SettlementsSelectVM(int? contractor) :
            base(false, true)
        {
            var filter = new RozrachunekZapytanieDTO();
            filter.KlientID = contractor.HasValue ? new int[] { contractor.Value } : new int[1];
            filter.Tryb = RozrachunekTryb.Rozrachunek;
            var response = ProfileManager.Instance.Api.AllarenUserContext.PlatnosciRozrachunki.Lista(filter);

            foreach (var response1 in response.Rekordy)
            {
                var rozrachunek = new Settlement();
                rozrachunek.SettlementWith = response1.DokumentNumer;
                rozrachunek.PaymentDate = response1.DataPlatnosci;
                rozrachunek.IssueDate = response1.DataWystawienia;
                // CzyStronaWn decides which side's figures are used. When it is true, Remained and
                // Worth come from WinienPozostalo and Winien, and otherwise from MaPozostalo and
                // Ma.
                rozrachunek.Remained = response1.CzyStronaWn ? response1.WinienPozostalo : response1.MaPozostalo;
                rozrachunek.Worth = response1.CzyStronaWn ? response1.Winien : response1.Ma;
                rozrachunek.Id = response1.ID;
                rozrachunek.Currency = response1.WalutaKod;
                Items.Add(new SettlementsSelectItemVM(rozrachunek));
            }
        }
    }
}
