/*
 * Holds three int counters that each read 0 until set; ProcesPodsumowanieDTO and
 * ProjektPodsumowanieDTO have the same shape.
 */
namespace Allaren.API.DTO.Bazowe
{
    using System;
    using System.Collections.Generic;

    public class ZleceniePodsumowanieDTO
    {
        public int LiczbaAnulowanych { get; set; }
        public int LiczbaWRealizacji { get; set; }
        public int LiczbaWykonanych { get; set; }
    }
}
