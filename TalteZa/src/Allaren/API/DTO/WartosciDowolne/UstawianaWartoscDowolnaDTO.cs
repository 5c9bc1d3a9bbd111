/*
 * Carries DefinicjaID, Nazwa, a TypWartosciDowolnej kind and a string array of values, all
 * settable and with no logic.
 */
namespace Allaren.API.DTO.WartosciDowolne
{
    using System;
    using System.Collections.Generic;

    public class UstawianaWartoscDowolnaDTO
    {
        public int DefinicjaID { get; set; }
        public string Nazwa { get; set; }
        public TypWartosciDowolnej Typ { get; set; }
        public string[] Wartosci { get; set; }
    }
}
