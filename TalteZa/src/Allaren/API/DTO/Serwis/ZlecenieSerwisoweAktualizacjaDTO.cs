/*
 * Holds a non-nullable ID plus three nullable dates, seven nullable int ids, five strings and
 * PolaUzytkownika.
 */
namespace Allaren.API.DTO.Serwis
{
    using System;
    using System.Collections.Generic;

    public class ZlecenieSerwisoweAktualizacjaDTO
    {
        /// <summary>
        /// Nullable like the other two dates, so an omitted date is null rather than
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? DataRozpoczeciaRealizacji { get; set; }
        public DateTime? DataTerminZakonczenia { get; set; }
        public DateTime? DataZakonczeniaRealizacji { get; set; }
        /// <summary>
        /// The only value-type field here that cannot be null, so it reads as 0 when omitted.
        /// </summary>
        public int ID { get; set; }
        public string Kontakt { get; set; }
        public string Miejsce { get; set; }
        public int? ModelID { get; set; }
        public int? ObiektID { get; set; }
        public int? OdpowiedzialnyID { get; set; }
        public string Opis { get; set; }
        public string OpisKoncowy { get; set; }
        public string OpisWykonania { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public int? PracownikID { get; set; }
        public int? RodzajID { get; set; }
        public int? RodzajZleceniaID { get; set; }
        public int? ZlecajacyID { get; set; }
    }
}
