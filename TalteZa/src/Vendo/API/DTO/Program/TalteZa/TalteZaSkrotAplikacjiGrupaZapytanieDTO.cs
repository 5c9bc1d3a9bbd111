/*
 * Query for shortcut groups by IDs and employee IDs (PracodnikID), with a required Limit.
 */
namespace Vendo.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaSkrotAplikacjiGrupaZapytanieDTO : ListaZapytanieDTO
    {
        public int[] ID { get; set; }
        public int Limit { get; set; }
        public int[] PracodnikID { get; set; }
    }
}
