namespace Vendo.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Request to run a mobile report chosen by package, name and template, with key-value
    /// arguments and a search text.
    /// </summary>
    public class RaportMobilnyZapytanieDTO : ListaZapytanieDTO
    {
        public KluczWartoscDTO[] Argumenty { get; set; }
        public string Paczka { get; set; }
        public string Raport { get; set; }
        public int? SzablonID { get; set; }
        public string TekstWyszukiwany { get; set; }
    }
}
