/*
 * Pairs a non-nullable int DokumentID with a string array, Powiazania, which is null if unset.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentPowiazaniaZapytanieDTO
    {
        public int DokumentID { get; set; }
        public string[] Powiazania { get; set; }
    }
}
