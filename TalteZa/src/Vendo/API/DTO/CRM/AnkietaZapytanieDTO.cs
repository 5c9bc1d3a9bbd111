/*
 * ListaZapytanieDTO subclass that carries a single non-nullable AnkietaID.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AnkietaZapytanieDTO : ListaZapytanieDTO
    {
        public int AnkietaID { get; set; }
    }
}
