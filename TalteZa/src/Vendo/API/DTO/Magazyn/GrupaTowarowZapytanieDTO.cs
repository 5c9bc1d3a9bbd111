namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Product group query; Rodzaj defaults to 0, which names no GrupaTowarowRodzaj member.
    /// </summary>
    public class GrupaTowarowZapytanieDTO : ListaZapytanieDTO
    {
        public bool BezPustych { get; set; }
        public GrupaTowarowRodzaj Rodzaj { get; set; }
    }
}
