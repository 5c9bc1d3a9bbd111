/*
 * Holds two optional DateTime values, a ProceduraSprawyID that reads 0 when unset, and a
 * PracownikLubGrupa Wlasciciel.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzenieWedlugProceduryNoweDTO
    {
        public DateTime? DataCzasRozpoczecia { get; set; }
        public DateTime? DataCzasZakonczenia { get; set; }
        public int ProceduraSprawyID { get; set; }
        public PracownikLubGrupa Wlasciciel { get; set; }
    }
}
