/*
 * Holds a TypDanychRekordu, an int ID and two strings. Powiazanie is a string, like the entries of
 * DokumentPowiazaniaZapytanieDTO.Powiazania.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentPowiazanyDTO
    {
        public TypDanychRekordu DataType { get; set; }
        public int ID { get; set; }
        public string Nazwa { get; set; }
        public string Powiazanie { get; set; }
    }
}
