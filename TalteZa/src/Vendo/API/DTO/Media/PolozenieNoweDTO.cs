/*
 * A new position for the record in Obiekt; only the two coordinates and Obiekt are non-nullable,
 * and every other value may stay null.
 */
namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public class PolozenieNoweDTO
    {
        public DateTime? Data { get; set; }
        public double Dlugosc { get; set; }
        /// <summary>
        /// Dokladnosc, DokladnoscWysokosci, Predkosc and Wysokosc hold whole numbers only, unlike
        /// the double Kierunek.
        /// </summary>
        public int? Dokladnosc { get; set; }
        public int? DokladnoscWysokosci { get; set; }
        public double? Kierunek { get; set; }
        public TIDDTO Obiekt { get; set; }
        public int? Predkosc { get; set; }
        public double Szerokosc { get; set; }
        public int? Wysokosc { get; set; }
    }
}
