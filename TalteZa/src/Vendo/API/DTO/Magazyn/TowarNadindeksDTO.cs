namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Nadindeks data of a product: a nullable NadindeksID, its kind and a suffix string.
    /// </summary>
    public class TowarNadindeksDTO
    {
        public int? NadindeksID { get; set; }
        public TowarNadindeksRodzaj Rodzaj { get; set; }
        public string Sufix { get; set; }
    }
}
