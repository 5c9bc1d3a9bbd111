/*
 * Extends ZlecenieDTO with two nullable dates, a required KlientID, and nullable OdpowiedzialnyID
 * and RodzajProcesuID.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ProcesDTO : ZlecenieDTO
    {
        public DateTime? DataTerminZakonczenia { get; set; }
        public DateTime? DataUtworzenia { get; set; }
        public int KlientID { get; set; }
        public int? OdpowiedzialnyID { get; set; }
        public int? RodzajProcesuID { get; set; }
    }
}
