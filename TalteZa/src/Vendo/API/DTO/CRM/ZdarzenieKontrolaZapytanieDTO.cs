/*
 * List query with the same nullable PracownikID and ZdarzenieID pair as ZdarzenieKontrolaDodajDTO.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzenieKontrolaZapytanieDTO : ListaZapytanieDTO
    {
        public int? PracownikID { get; set; }
        public int? ZdarzenieID { get; set; }
    }
}
