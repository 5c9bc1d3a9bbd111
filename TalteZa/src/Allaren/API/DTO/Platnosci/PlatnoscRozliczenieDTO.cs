/*
 * Holds one settlement line: Winien and Ma amounts with their remainders, Kwota, two dates, a
 * document reference and number, a currency code and an optional ID.
 */
namespace Allaren.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public class PlatnoscRozliczenieDTO
    {
        public bool CzyStronaWn { get; set; }
        public DateTime DataPlatnosci { get; set; }
        public DateTime DataWystawienia { get; set; }
        public SzukanyRekordDTO Dokument { get; set; }
        public string DokumentNumer { get; set; }
        /// <summary>
        /// Nullable, unlike most ids in these records, so this line may carry no ID.
        /// </summary>
        public int? ID { get; set; }
        public decimal Kwota { get; set; }
        public decimal Ma { get; set; }
        public decimal MaPozostalo { get; set; }
        public string WalutaKod { get; set; }
        public decimal Winien { get; set; }
        public decimal WinienPozostalo { get; set; }
    }
}
