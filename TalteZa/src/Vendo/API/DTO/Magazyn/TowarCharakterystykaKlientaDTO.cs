namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Client-specific product data: the client's code and name for a product, with a nullable ID
    /// and a nullable alternative unit.
    /// </summary>
    public class TowarCharakterystykaKlientaDTO
    {
        public int? ID { get; set; }
        public int? JednostkaAlternatywnaID { get; set; }
        public int KlientID { get; set; }
        public string KoduKlienta { get; set; }
        public string NazwaUKlienta { get; set; }
        public int TowarID { get; set; }
    }
}
