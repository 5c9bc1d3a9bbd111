/*
 * Sort field and descending flag (Malejaco) for KKW queries.
 */
namespace Vendo.API.DTO.Produkcja
{
    using System;
    using System.Collections.Generic;

    public class KKWZapytanieSortowanieDTO
    {
        public bool Malejaco { get; set; }
        public KKWZapytanieSortowanie Pole { get; set; }
    }
}
