namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    public class KomunikatDTO
    {
        public string CzasWyswietlania { get; set; }
        public string Tekst { get; set; }
        public StanDanychTyp Typ { get; set; }
        public string Tytul { get; set; }
    }
}
