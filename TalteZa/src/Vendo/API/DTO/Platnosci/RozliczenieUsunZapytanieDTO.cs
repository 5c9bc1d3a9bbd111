/*
 * Request listing the IDs of settlements to delete.
 */
namespace Vendo.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public class RozliczenieUsunZapytanieDTO : ListaZapytanieDTO
    {
        public int[] RozliczeniaID { get; set; }
    }
}
