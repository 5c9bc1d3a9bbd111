namespace Allaren.API.DTO.Pracownicy.Uprawnienia
{
    using System;
    using System.Collections.Generic;

    public class UprawnienieDTO
    {
        public string Rodzaj { get; set; }
        public string Typ { get; set; }
        public decimal Wartosc { get; set; }
    }
}
