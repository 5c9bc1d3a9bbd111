/*
 * Extends ZlecenieDTO with the same dates and KlientID as ProcesDTO, uses KierownikID and
 * RodzajProjektuID where ProcesDTO has its own two IDs, and adds NazwaProjektu.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ProjektDTO : ZlecenieDTO
    {
        public DateTime? DataTerminZakonczenia { get; set; }
        public DateTime? DataUtworzenia { get; set; }
        public int? KierownikID { get; set; }
        public int KlientID { get; set; }
        public string NazwaProjektu { get; set; }
        public int? RodzajProjektuID { get; set; }
    }
}
