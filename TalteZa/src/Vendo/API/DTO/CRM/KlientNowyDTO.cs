/*
 * Payload for creating a client. Related records such as FormaPlatnosci, GrupaCen, Platnik and
 * both employees are SzukanyRekordDTO lookups instead of the int IDs that KlientDTO exposes. Every
 * numeric field is nullable, so an omitted value stays null rather than becoming zero.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class KlientNowyDTO
    {
        public AdresNowyDTO Adres { get; set; }
        public string Email { get; set; }
        public SzukanyRekordDTO FormaPlatnosci { get; set; }
        public SzukanyRekordDTO GrupaCen { get; set; }
        public string Imie { get; set; }
        public string Kod { get; set; }
        public decimal? LimitKredytowy { get; set; }
        /// <summary>
        /// The two GPS decimals have no counterpart in KlientDTO.
        /// </summary>
        public decimal? LokalizacjaGpsDlugosc { get; set; }
        public decimal? LokalizacjaGpsSzerokosc { get; set; }
        public string Nazwa { get; set; }
        public string Nazwisko { get; set; }
        public string Nip { get; set; }
        public string Opis { get; set; }
        public SzukanyRekordDTO Platnik { get; set; }
        public SzukanyRekordDTO PracownikOpiekun { get; set; }
        public SzukanyRekordDTO PracownikZnalazl { get; set; }
        public KlientTyp? StatusKlienta { get; set; }
        public string StronaWWW { get; set; }
        public decimal? Upust { get; set; }
    }
}
