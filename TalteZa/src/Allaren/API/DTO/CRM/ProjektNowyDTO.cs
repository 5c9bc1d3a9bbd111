/*
 * All seven properties are nullable or strings, so an instance left unset carries only nulls.
 * Unlike ProjektAktualizacjaDTO, it has no ID.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ProjektNowyDTO
    {
        public DateTime? DataCzasRozpoczecia { get; set; }
        public DateTime? DataTerminZakonczenia { get; set; }
        public int? KierownikID { get; set; }
        public int? KlientID { get; set; }
        public string NazwaProjektu { get; set; }
        public int? PracownikID { get; set; }
        public int? RodzajProjektuID { get; set; }
    }
}
