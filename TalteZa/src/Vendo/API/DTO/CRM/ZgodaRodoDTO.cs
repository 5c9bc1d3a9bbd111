/*
 * RODO consent record: an integer ID plus its user field values.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZgodaRodoDTO
    {
        public int ID { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
    }
}
