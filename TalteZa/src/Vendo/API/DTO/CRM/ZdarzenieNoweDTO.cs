/*
 * Create payload for an event. Compared with ZdarzenieAktualizacjaDTO it lacks ID,
 * PlanowanyCzasTrwaniaWMinutach and PolaUzytkownikaTrybEdycji, and adds RodzajID,
 * UtworzWRamachSprawy and SprawaRodzajID.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzenieNoweDTO
    {
        public DateTime? DataCzasRozpoczecia { get; set; }
        public DateTime? DataCzasZakonczenia { get; set; }
        public bool? Dynamiczne { get; set; }
        public bool IgnorujSprawdzenieWymaganychPol { get; set; }
        public int? KlientID { get; set; }
        public string Miejsce { get; set; }
        public string Opis { get; set; }
        public int OsobaKlientaID { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public int RodzajID { get; set; }
        public string Temat { get; set; }
        public int TypZdarzeniaID { get; set; }
        public PracownikLubGrupa Wlasciciel { get; set; }
        public int? ZlecenieID { get; set; }
        /// <summary>
        /// UtworzWRamachSprawy defaults to false and SprawaRodzajID is nullable, so both can be
        /// left out.
        /// </summary>
        public bool UtworzWRamachSprawy { get; set; }
        public int? SprawaRodzajID { get; set; }
    }
}
