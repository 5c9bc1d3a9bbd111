namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Message that adds a title and a display time to StanDanychDTO's text and type.
    /// </summary>
    public class KomunikatDTO : StanDanychDTO
    {
        public string CzasWyswietlania { get; set; }
        public string Tytul { get; set; }
    }
}
