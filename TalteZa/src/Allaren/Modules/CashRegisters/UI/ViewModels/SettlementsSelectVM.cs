/*
 * Selection list of settlements fetched from the Allaren API in RozrachunekTryb.Nierozliczone
 * mode. Callers set Contractor, then InitializeAsync builds the filter and runs the API query on a
 * thread-pool thread. It then turns each returned record into a Settlement wrapped in a
 * SettlementsSelectItemVM.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Allaren.API.DTO.Platnosci;
using Allaren.Framework;
using Allaren.Modules.CashRegisters.Data.Entities;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    public class SettlementsSelectVM : SelectDisplayVM<SettlementsSelectItemVM>, IInitializeAsync
    {
        [DisplayName("Kontrahent")]
        public int? Contractor { get; set; }

        /// <summary>
        /// The error flag is true, so any direct call is a compile error and instances must be
        /// created as the message directs.
        /// </summary>
        [System.Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public SettlementsSelectVM() : base(false, true)
        {

        }
        public async Task InitializeAsync()
        {
            var filter = new RozrachunekZapytanieDTO();
            // Contractor must be set before this runs. Without one, the filter still gets a
            // one-element array.
            if (Contractor.HasValue)
            {
                filter.KlientID = new[] { Contractor.Value };
            }
            else
            {
                filter.KlientID = new int[1];
            }

            filter.Tryb = RozrachunekTryb.Nierozliczone;

            var settlements = await Task.Run(() => AllarenApi.PlatnosciRozrachunki.Lista(filter));

            foreach (var settlement in settlements.Rekordy)
            {
                // CzyStronaWn picks which side's amounts to use: true takes Winien and
                // WinienPozostalo, false takes Ma and MaPozostalo.
                var model = new Settlement
                {
                    SettlementWith = settlement.DokumentNumer,
                    PaymentDate = settlement.DataPlatnosci,
                    IssueDate = settlement.DataWystawienia,
                    Remained = settlement.CzyStronaWn ? settlement.WinienPozostalo : settlement.MaPozostalo,
                    Worth = settlement.CzyStronaWn ? settlement.Winien : settlement.Ma,
                    Id = settlement.ID,
                    Currency = settlement.WalutaKod
                };

                // Records are appended to the existing Items without clearing it first.
                Items.Add(new SettlementsSelectItemVM(model));
            }
        }
    }
}
