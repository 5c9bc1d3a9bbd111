namespace Vendo.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Payment form list query narrowed by an array of payment form IDs.
    /// </summary>
    public class FormaPlatnosciZapytanieDTO : ListaZapytanieDTO
    {
        public int[] FormyPlatnosciID { get; set; }
    }
}
