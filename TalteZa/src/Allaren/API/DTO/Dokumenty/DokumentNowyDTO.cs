/*
 * Holds the shared input for a new document as plain settable state, with no validation or
 * defaulting of its own. DokumentKONowyDTO, DokumentPFNowyDTO, DokumentPWNowyDTO,
 * DokumentPZNowyDTO, DokumentWZNowyDTO and DokumentZWNowyDTO inherit it unchanged.
 * DokumentMMNowyDTO and DokumentRENowyDTO add MagazynPrzeciwstawny.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentNowyDTO
    {
        /// <summary>
        /// Non-nullable, so an omitted value stays DateTime.MinValue rather than null; Data2 and
        /// DataPlatnosci behave the same way.
        /// </summary>
        public DateTime Data1 { get; set; }
        public DateTime Data2 { get; set; }
        public DateTime DataPlatnosci { get; set; }
        public SzukanyRekordDTO FormaPlatnosci { get; set; }
        public SzukanyRekordDTO GrupaCen { get; set; }
        public SzukanyRekordDTO Handlowiec { get; set; }
        /// <summary>
        /// Klient1 and Klient2 each pair a KlientSzukanyDTO reference with five separate strings,
        /// and nothing in this class keeps the two in step.
        /// </summary>
        public KlientSzukanyDTO Klient1 { get; set; }
        public string Klient1Adres { get; set; }
        public string Klient1KodPocztowy { get; set; }
        public string Klient1Miasto { get; set; }
        public string Klient1Nazwa { get; set; }
        public string Klient1Nip { get; set; }
        public KlientSzukanyDTO Klient2 { get; set; }
        public string Klient2Adres { get; set; }
        public string Klient2KodPocztowy { get; set; }
        public string Klient2Miasto { get; set; }
        public string Klient2Nazwa { get; set; }
        public string Klient2Nip { get; set; }
        public SzukanyRekordDTO Magazyn { get; set; }
        /// <summary>
        /// Nullable, so an omitted number stays null and can be told apart from 0.
        /// </summary>
        public int? Numer { get; set; }
        public string NumerInfix { get; set; }
        public string NumerObcy { get; set; }
        public string NumerZamowienia { get; set; }
        public SzukanyRekordDTO Oddzial { get; set; }
        public string Opis { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public DokumentPozycjaNowaDTO[] Pozycje { get; set; }
        public string Seria { get; set; }
        public string SposobRealizacji { get; set; }
        public SzukanyRekordDTO Waluta { get; set; }
        /// <summary>
        /// A plain decimal, so an omitted rate reads as 0, not null.
        /// </summary>
        public decimal WalutaKurs { get; set; }
        public bool WystawionyOdBrutto { get; set; }
        public int? ZdarzenieID { get; set; }
        public SzukanyRekordDTO Zlecenie { get; set; }
    }
}
