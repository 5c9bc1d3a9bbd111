namespace Vendo.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Wiersz albo kolumna siatki widoku raportu mobilnego: rodzaj rozmiaru i jego wartość.
    /// </summary>
    public class RaportMobilnyDefinicjaWidokPolozenieDTO
    {
        public RaportMobilnyDefinicjaWidokPolozenieTyp Typ { get; set; }
        public double Wartosc { get; set; }
    }
}
