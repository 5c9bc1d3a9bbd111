/*
 * ListaZapytanieDTO subclass that carries a single non-nullable ID.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AnkietaUsunZapytanieDTO : ListaZapytanieDTO
    {
        public int ID { get; set; }
    }
}
