/*
 * Holds an ArgumentTypDTO, a KluczWartoscDTO array Dane, three name strings and the filter's
 * current value as the string Wartosc.
 */
namespace Allaren.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    public class RaportMobilnyDefinicjaFiltrDTO
    {
        public ArgumentTypDTO ArgumentTyp { get; set; }
        public KluczWartoscDTO[] Dane { get; set; }
        public string GrupaNazwaWyswietlana { get; set; }
        public string Nazwa { get; set; }
        public string NazwaWyswietlana { get; set; }
        public string Wartosc { get; set; }
    }
}
