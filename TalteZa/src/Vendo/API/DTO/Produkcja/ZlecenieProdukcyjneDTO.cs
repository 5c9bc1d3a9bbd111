/*
 * Production order: extends ZlecenieDTO with dates, manager, responsible person, kind and a
 * required recipient ID (OdbiorcaID).
 */
namespace Vendo.API.DTO.Produkcja
{
    using System;
    using System.Collections.Generic;

    public class ZlecenieProdukcyjneDTO : ZlecenieDTO
    {
        public DateTime? DataTerminZakonczenia { get; set; }
        public DateTime? DataUtworzenia { get; set; }
        public int? KierownikID { get; set; }
        public int OdbiorcaID { get; set; }
        public int? OdpowiedzialnyID { get; set; }
        public int? RodzajZleceniaID { get; set; }
    }
}
