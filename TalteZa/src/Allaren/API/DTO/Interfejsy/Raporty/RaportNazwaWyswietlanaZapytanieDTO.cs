/*
 * Extends ListaZapytanieDTO with Paczka and Raport strings and untyped object keys in Klucze.
 */
namespace Allaren.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    public class RaportNazwaWyswietlanaZapytanieDTO : ListaZapytanieDTO
    {
        public object[] Klucze { get; set; }
        public string Paczka { get; set; }
        public string Raport { get; set; }
    }
}
