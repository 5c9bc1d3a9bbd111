/*
 * Links one OsobaKlientaID to one KlientID, both required ints. Stanowisko and Tytul are optional
 * strings, and the remaining IDs and the active flag are nullable.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class OsobaKlientaPowiazanieDTO
    {
        public int? CzlowiekDomyslnyID { get; set; }
        public bool? CzyAktywne { get; set; }
        public int KlientID { get; set; }
        public int OsobaKlientaID { get; set; }
        public string Stanowisko { get; set; }
        public string Tytul { get; set; }
        public int? WplywNaDecyzjeID { get; set; }
    }
}
