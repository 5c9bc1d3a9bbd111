/*
 * Sort order for KKW operations: the field and whether it is descending (Malejaco).
 */
namespace Vendo.API.DTO.Produkcja
{
    using System;
    using System.Collections.Generic;

    public class KKWOperacjaZapytanieSortowanieDTO
    {
        public bool Malejaco { get; set; }
        public KKWOperacjaZapytanieSortowanie Pole { get; set; }
    }
}
