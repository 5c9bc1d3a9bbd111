/*
 * Changes to a client record picked by optional ID: names, tax ID, new code, address, GPS
 * location, credit limit, discount, user fields, and related records found by SzukanyRekordDTO.
 */
namespace Vendo.API.DTO
{
    using System;
    using System.Collections.Generic;

    public class ZmianaDanychKlientaDTO
    {
        public AdresNowyDTO Adres { get; set; }
        public SzukanyRekordDTO FormaPlatnosci { get; set; }
        public SzukanyRekordDTO GrupaCen { get; set; }
        public int? ID { get; set; }
        public string Imie { get; set; }
        public decimal? LimitKredytowy { get; set; }
        /// <summary>
        /// GPS coordinates are decimals here, unlike the double coordinates of PolozenieDTO.
        /// </summary>
        public decimal? LokalizacjaGpsDlugosc { get; set; }
        public decimal? LokalizacjaGpsSzerokosc { get; set; }
        public string Nazwa { get; set; }
        public string Nazwisko { get; set; }
        public string Nip { get; set; }
        public string NowyKod { get; set; }
        public string Opis { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public SzukanyRekordDTO PracownikOpiekun { get; set; }
        public SzukanyRekordDTO PracownikZnalazl { get; set; }
        public KlientTyp? StatusKlienta { get; set; }
        public string StronaWWW { get; set; }
        /// <summary>
        /// Upust and LimitKredytowy are optional decimals, like StatusKlienta left null when unset.
        /// </summary>
        public decimal? Upust { get; set; }
    }
}
