/*
 * Same fields as ZdarzeniePowiazanieNoweDTO, but both IDs are nullable while ObiektTyp is not.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzeniePowiazanieUsuniecieDTO
    {
        public int? ObiektID { get; set; }
        public TypDanychRekordu ObiektTyp { get; set; }
        public int? ZdarzenieID { get; set; }
    }
}
