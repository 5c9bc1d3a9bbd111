namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Historia położeń obiektu względem położenia innego obiektu (MediaMapy.HistoriaPolozeniaWzgledem).
    /// </summary>
    public class PolozenieWzgledemDTO
    {
        public PolozenieWzgledemPozycjaDTO[] HistoriaPolozenia { get; set; }
        public double? LokalizacjaWzgledemDlugosc { get; set; }
        public double? LokalizacjaWzgledemSzerokosc { get; set; }
    }
}
