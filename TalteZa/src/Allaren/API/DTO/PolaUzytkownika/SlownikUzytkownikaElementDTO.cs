/*
 * Holds an int ElementID, nullable SlownikID and TowarID, and two strings, Tekst and Wartosc.
 */
namespace Allaren.API.DTO.PolaUzytkownika
{
    using System;
    using System.Collections.Generic;

    public class SlownikUzytkownikaElementDTO
    {
        public int ElementID { get; set; }
        public int? SlownikID { get; set; }
        public string Tekst { get; set; }
        public int? TowarID { get; set; }
        public string Wartosc { get; set; }
    }
}
