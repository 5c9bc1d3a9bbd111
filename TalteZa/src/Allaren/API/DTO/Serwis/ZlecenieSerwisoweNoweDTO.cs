/*
 * A plain data carrier of settable properties with no logic of its own; it is filled in and read
 * as a whole.
 */
namespace Allaren.API.DTO.Serwis
{
    using System;
    using System.Collections.Generic;

    public class ZlecenieSerwisoweNoweDTO
    {
        /// <summary>
        /// The three dates and every ID in this class are nullable, so a field left unset stays
        /// null rather than becoming zero or DateTime.MinValue.
        /// </summary>
        public DateTime? DataRozpoczeciaRealizacji { get; set; }
        public DateTime? DataTerminZakonczenia { get; set; }
        public DateTime? DataZakonczeniaRealizacji { get; set; }
        public string Kontakt { get; set; }
        public string Miejsce { get; set; }
        public int? ModelID { get; set; }
        public int? ObiektID { get; set; }
        public int? OdpowiedzialnyID { get; set; }
        public string Opis { get; set; }
        public string OpisKoncowy { get; set; }
        public int? RodzajZleceniaID { get; set; }
        public ZlecenieSerwisoweTyp TypZleceniaSerwisowego { get; set; }
        public int? ZlecajacyID { get; set; }
    }
}
