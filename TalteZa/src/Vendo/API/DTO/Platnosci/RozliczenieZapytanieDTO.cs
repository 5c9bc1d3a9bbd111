/*
 * List query for settlements of one document and one payment, plus a free-text filter; unset IDs
 * are 0.
 */
namespace Vendo.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public class RozliczenieZapytanieDTO : ListaZapytanieDTO
    {
        public int DokumentID { get; set; }
        public string FiltrUniwersalny { get; set; }
        public int PlatnoscID { get; set; }
    }
}
