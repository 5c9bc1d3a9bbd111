namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Screen view: address, title, elements, messages, context pairs, color theme, scanner
    /// support, an optional active element index and an optional refresh interval in seconds.
    /// </summary>
    public class WidokDTO
    {
        public string Adres { get; set; }
        public float? CzasOdswiezeniaSekundy { get; set; }
        public bool CzyObslugujeSkaner { get; set; }
        public int? ElementAktywnyIndeks { get; set; }
        public WidokElementDTO[] Elementy { get; set; }
        public KomunikatDTO[] Komunikaty { get; set; }
        public KluczWartoscDTO[] Kontekst { get; set; }
        public WidokMotywKolor MotywKolor { get; set; }
        public string Tytul { get; set; }
    }
}
