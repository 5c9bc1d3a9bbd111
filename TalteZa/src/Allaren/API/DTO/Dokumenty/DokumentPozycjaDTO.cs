/*
 * Holds one item's state: DokumentID and ElementID, four price decimals split by WalutaDok and
 * WalutaPoz suffixes, and a quantity. It also carries optional dates, a DokumentPozycjaTyp and
 * several RekordZNazwaDTO references.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentPozycjaDTO
    {
        public string Cecha { get; set; }
        public decimal CenaBruttoWalutaDok { get; set; }
        public decimal CenaBruttoWalutaPoz { get; set; }
        public decimal CenaNettoWalutaDok { get; set; }
        public decimal CenaNettoWalutaPoz { get; set; }
        public decimal CenaWyjsciowa { get; set; }
        /// <summary>
        /// Nullable, so an item without this date carries null here and in DataWaznosci, unlike the
        /// non-nullable dates of DokumentNowyDTO.
        /// </summary>
        public DateTime? DataRealizacji { get; set; }
        public DateTime? DataWaznosci { get; set; }
        public int DokumentID { get; set; }
        public int ElementID { get; set; }
        public decimal Ilosc { get; set; }
        public RekordZNazwaDTO Jednostka { get; set; }
        public string Nazwa { get; set; }
        public string NumerSeryjny { get; set; }
        public string NumerZamowienia { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public RekordZNazwaDTO Status { get; set; }
        public StawkaVATDTO StawkaVAT { get; set; }
        public RekordZNazwaDTO Towar { get; set; }
        /// <summary>
        /// DokumentPozycjaTyp has no member at 0, so an unset value holds 0 and matches none of
        /// Grupa through Serie.
        /// </summary>
        public DokumentPozycjaTyp Typ { get; set; }
        public decimal Upust { get; set; }
        public RekordZNazwaDTO WalutaPozycji { get; set; }
        public RekordZNazwaDTO Zrodlo { get; set; }
    }
}
