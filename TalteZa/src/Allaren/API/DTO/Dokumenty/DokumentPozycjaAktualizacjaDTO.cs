/*
 * Update payload keyed by PozycjaID, carrying prices, quantity, text, a currency reference and
 * user-field values for that item.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentPozycjaAktualizacjaDTO
    {
        public string Cecha { get; set; }
        /// <summary>
        /// Every decimal here defaults to 0. An omitted price therefore cannot be told apart from
        /// an explicit zero, unlike the nullable net prices in DokumentPozycjaNowaDTO.
        /// </summary>
        public decimal Cena0Brutto { get; set; }
        public decimal Cena0Netto { get; set; }
        public decimal CenaBrutto { get; set; }
        public decimal CenaNetto { get; set; }
        public decimal Ilosc { get; set; }
        public string Nazwa { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public PoleUzytkownikaTrybEdycji PolaUzytkownikaTrybEdycji { get; set; }
        public int PozycjaID { get; set; }
        public SzukanyRekordDTO Waluta { get; set; }
        public decimal WartoscNetto { get; set; }
    }
}
