/*
 * List query naming, by ID, the documents a payment is prepared for.
 */
namespace Vendo.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public class PlatnoscPrzygotujZapytanieDTO : ListaZapytanieDTO
    {
        public int[] DokumentyID { get; set; }
    }
}
