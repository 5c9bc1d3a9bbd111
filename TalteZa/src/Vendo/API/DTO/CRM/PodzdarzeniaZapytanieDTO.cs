/*
 * List query with PracownicyID and ZdarzeniaID arrays as its filters.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class PodzdarzeniaZapytanieDTO : ListaZapytanieDTO
    {
        public int[] PracownicyID { get; set; }
        public int[] ZdarzeniaID { get; set; }
    }
}
