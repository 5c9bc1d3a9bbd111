/*
 * Holds an UprawnienieTyp, a nullable int Rodzaj and a boolean Wartosc that is false unless set.
 */
namespace Allaren.API.DTO.Pracownicy.Uprawnienia
{
    using System;
    using System.Collections.Generic;

    public class UprawnienieDTO
    {
        public int? Rodzaj { get; set; }
        public UprawnienieTyp Typ { get; set; }
        public bool Wartosc { get; set; }
    }
}
