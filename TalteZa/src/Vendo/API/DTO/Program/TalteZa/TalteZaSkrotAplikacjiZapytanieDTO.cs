/*
 * Shortcut query like the group query, adding addresses (Adresy), with a nullable Limit instead of
 * a required one.
 */
namespace Vendo.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaSkrotAplikacjiZapytanieDTO : ListaZapytanieDTO
    {
        public string[] Adresy { get; set; }
        public int[] ID { get; set; }
        public int? Limit { get; set; }
        public int[] PracodnikID { get; set; }
    }
}
