/*
 * One sort step in ZlecenieZapytanieDTO.Sortowanie: a ZlecenieZapytanieSortowanie field plus a
 * Malejaco flag, which defaults to false.
 */
namespace Vendo.API.DTO.Bazowe
{
    using System;
    using System.Collections.Generic;

    public class ZlecenieZapytanieSortowanieDTO
    {
        public bool Malejaco { get; set; }
        public ZlecenieZapytanieSortowanie Pole { get; set; }
    }
}
