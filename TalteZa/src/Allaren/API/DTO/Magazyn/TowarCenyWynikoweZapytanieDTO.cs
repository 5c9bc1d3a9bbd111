/*
 * Extends ListaZapytanieDTO with a DlaSprzedazy flag and nullable DokumentID and KlientID. NaDzien
 * is non-nullable and reads DateTime.MinValue if unset.
 */
namespace Allaren.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    public class TowarCenyWynikoweZapytanieDTO : ListaZapytanieDTO
    {
        public bool DlaSprzedazy { get; set; }
        public int? DokumentID { get; set; }
        public int? KlientID { get; set; }
        public DateTime NaDzien { get; set; }
    }
}
