/*
 * Payment list query; OkresOd and OkresDo are not nullable, so an unset bound is
 * DateTime.MinValue.
 */
namespace Vendo.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public class PlatnoscZapytanieDTO : ListaZapytanieDTO
    {
        public string FiltrUniwersalny { get; set; }
        public DateTime OkresDo { get; set; }
        public DateTime OkresOd { get; set; }
        public int[] PlatnosciID { get; set; }
        public int? RejestrID { get; set; }
    }
}
