/*
 * Holds DataOperacji, Kwota and Numer, references to client, register and currency, an EStrona and
 * PlatnoscRozliczenieDTO entries.
 */
namespace Allaren.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public class PlatnoscNowaDTO
    {
        public DateTime DataOperacji { get; set; }
        public SzukanyRekordDTO FormaPlatnosci { get; set; }
        public KlientSzukanyZRachunkiemBankowymDTO Klient { get; set; }
        public decimal Kwota { get; set; }
        /// <summary>
        /// A plain int, unlike DokumentNowyDTO.Numer, so an omitted number is 0 rather than null.
        /// </summary>
        public int Numer { get; set; }
        public string NumerInfix { get; set; }
        public string Opis { get; set; }
        public RejestrKasowoBankowySzukanyDTO Rejestr { get; set; }
        public PlatnoscRozliczenieDTO[] Rozliczenia { get; set; }
        /// <summary>
        /// An unset Strona is 0, which is not Wplyw (1), the only named EStrona value.
        /// </summary>
        public EStrona Strona { get; set; }
        public SzukanyRekordDTO Waluta { get; set; }
    }
}
