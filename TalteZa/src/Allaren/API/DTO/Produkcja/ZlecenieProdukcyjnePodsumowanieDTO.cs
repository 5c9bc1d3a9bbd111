/*
 * Holds three int counts, LiczbaAnulowanych, LiczbaWRealizacji and LiczbaWykonanych, each 0 unless
 * set.
 */
namespace Allaren.API.DTO.Produkcja
{
    using System;
    using System.Collections.Generic;

    public class ZlecenieProdukcyjnePodsumowanieDTO
    {
        public int LiczbaAnulowanych { get; set; }
        public int LiczbaWRealizacji { get; set; }
        public int LiczbaWykonanych { get; set; }
    }
}
