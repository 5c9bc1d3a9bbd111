/*
 * Holds two decimal totals, WartoscBruttoWZlotych and WartoscNettoWZlotych, each 0 when not set.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentPodsumowanieDTO
    {
        public decimal WartoscBruttoWZlotych { get; set; }
        public decimal WartoscNettoWZlotych { get; set; }
    }
}
