/*
 * Holds an int ID, a nullable Indeks and two strings, Opis and Wartosc. It is the element type of
 * every PolaUzytkownika array in these records.
 */
namespace Allaren.API.DTO.PolaUzytkownika
{
    using System;
    using System.Collections.Generic;

    public class PoleUzytkownikaWartoscDTO
    {
        public int ID { get; set; }
        public int? Indeks { get; set; }
        public string Opis { get; set; }
        public string Wartosc { get; set; }
    }
}
