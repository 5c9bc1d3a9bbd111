/*
 * One history entry: a PolozenieDTO with an optional distance (Odleglosc) and an optional visited
 * flag (CzyOdwiedzono) beside it.
 */
namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public class PolozenieWzgledemPozycjaDTO
    {
        public bool? CzyOdwiedzono { get; set; }
        public double? Odleglosc { get; set; }
        public PolozenieDTO PolozenieDTO { get; set; }
    }
}
