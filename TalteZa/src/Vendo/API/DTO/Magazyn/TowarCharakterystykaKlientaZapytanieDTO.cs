namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Query for client-specific product data by client and product ID lists, with sync options.
    /// </summary>
    public class TowarCharakterystykaKlientaZapytanieDTO : ListaDostosowanaZapytanieDTO
    {
        public int[] KlienciID { get; set; }
        public int[] TowaryID { get; set; }
    }
}
