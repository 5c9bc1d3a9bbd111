namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Alternative unit of a product, linking product and unit IDs with Licznik and Mianownik
    /// decimal values.
    /// </summary>
    public class TowarJednostkaAlternatywnaDTO
    {
        public int ID { get; set; }
        public int JednostkaID { get; set; }
        public decimal Licznik { get; set; }
        public decimal Mianownik { get; set; }
        public int TowarID { get; set; }
    }
}
