/*
 * A workstation assigned to a technological operation, with its code and name and the operation's
 * name and number given beside the IDs.
 */
namespace Vendo.API.DTO.Produkcja
{
    using System;
    using System.Collections.Generic;

    public class StanowiskoOperacjiDTO
    {
        public int? ID { get; set; }
        public int LiczbaPracownikow { get; set; }
        public int? OperacjaID { get; set; }
        public int? OperacjaLp { get; set; }
        public string OperacjaNazwa { get; set; }
        public string StanowiskoKod { get; set; }
        public string StanowiskoNazwa { get; set; }
        /// <summary>
        /// Tpz and Wydajnosc are optional decimals; LiczbaPracownikow is required and reads 0 when
        /// unset.
        /// </summary>
        public decimal? Tpz { get; set; }
        public decimal? Wydajnosc { get; set; }
    }
}
