/*
 * Holds one new item: a DokumentPozycjaTowarSzukanyDTO reference, prices, Ilosc, RabatProcentowy,
 * two boolean flags and user-field values.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentPozycjaNowaDTO
    {
        public string Cecha { get; set; }
        public decimal CenaBrutto { get; set; }
        /// <summary>
        /// CenaNetto and CenaNetto0 are nullable while CenaBrutto is not, so only the net prices
        /// can be left unspecified as null.
        /// </summary>
        public decimal? CenaNetto { get; set; }
        public decimal? CenaNetto0 { get; set; }
        public decimal Ilosc { get; set; }
        public string Nazwa { get; set; }
        public string NumerSeryjny { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public bool PrzeliczenieTPP { get; set; }
        public decimal RabatProcentowy { get; set; }
        public bool Rezerwacja { get; set; }
        public DokumentPozycjaTowarSzukanyDTO Towar { get; set; }
    }
}
