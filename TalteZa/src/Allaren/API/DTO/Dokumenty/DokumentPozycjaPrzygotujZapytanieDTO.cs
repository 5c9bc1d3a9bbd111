/*
 * Extends ListaZapytanieDTO with two non-nullable ids, DokumentID and TowarID, each 0 if unset.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentPozycjaPrzygotujZapytanieDTO : ListaZapytanieDTO
    {
        public int DokumentID { get; set; }
        public int TowarID { get; set; }
    }
}
