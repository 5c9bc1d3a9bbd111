namespace Allaren.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    public class RaportMobilnyDefinicjaFiltrDTO
    {
        public ArgumentTypDTO ArgumentTyp { get; set; }
        public string Dane { get; set; }
        public string GrupaNazwaWyswietlana { get; set; }
        public string Nazwa { get; set; }
        public string NazwaWyswietlana { get; set; }
        public decimal Wartosc { get; set; }
    }
}
