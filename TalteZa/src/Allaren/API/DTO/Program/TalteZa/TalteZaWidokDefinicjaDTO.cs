/*
 * Holds Adres, IkonaNazwa, NazwaWyswietlana, a menu string and WidodParametrId. It also holds a
 * nullable TalteZaWidokKontekst and a nullable property named like its own type, TypDanychRekordu.
 */
namespace Allaren.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaWidokDefinicjaDTO
    {
        public string Adres { get; set; }
        public string IkonaNazwa { get; set; }
        public TalteZaWidokKontekst? Kontekst { get; set; }
        public string MenuUriLubGuid { get; set; }
        public string NazwaWyswietlana { get; set; }
        public TypDanychRekordu? TypDanychRekordu { get; set; }
        public string WidodParametrId { get; set; }
    }
}
