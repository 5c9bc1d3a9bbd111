namespace Vendo.API.DTO.Produkcja
{
    using System;
    using System.Collections.Generic;

    public class StanowiskoOperacjiDTO
    {
        public int? ID { get; set; }
        public int LiczbaPracownikow { get; set; }
        public int? OperacjaID { get; set; }
        public string OperacjaLp { get; set; }
        public string OperacjaNazwa { get; set; }
        public decimal StanowiskoKod { get; set; }
        public decimal StanowiskoNazwa { get; set; }
        public string Tpz { get; set; }
        public string Wydajnosc { get; set; }
    }
}
