/*
 * List query that adds a RodzajeID array filter.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzenieRodzajeZapytanieDTO : ListaZapytanieDTO
    {
        public int[] RodzajeID { get; set; }
    }
}
