namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Product record: identity and codes, six features, prices from several sources with their
    /// currency IDs, per-warehouse stock, VAT rates, Nadindeks data and user field values.
    /// </summary>
    public class TowarDTO
    {
        /// <summary>
        /// Amounts carry no currency of their own; the paired WalutaID field says which currency
        /// each amount is in.
        /// </summary>
        public decimal CenaBazowa { get; set; }
        public int CenaBazowaWalutaID { get; set; }
        public decimal CenaDomyslna { get; set; }
        public int CenaDomyslnaWalutaID { get; set; }
        public decimal CenaKgoNetto { get; set; }
        /// <summary>
        /// CenaSrednia and the last purchase and acquisition prices are nullable, so they can be
        /// absent, while the base and default prices always hold a value.
        /// </summary>
        public decimal? CenaSrednia { get; set; }
        public TowarCenaDTO[] Ceny { get; set; }
        public TowarCenyWynikoweDTO CenyWynikowe { get; set; }
        /// <summary>
        /// Six fixed feature slots rather than an array; each one may be null.
        /// </summary>
        public TowarCechaDTO Cecha1 { get; set; }
        public TowarCechaDTO Cecha2 { get; set; }
        public TowarCechaDTO Cecha3 { get; set; }
        public TowarCechaDTO Cecha4 { get; set; }
        public TowarCechaDTO Cecha5 { get; set; }
        public TowarCechaDTO Cecha6 { get; set; }
        public bool Certyfikowany { get; set; }
        public string EAN { get; set; }
        public int Grupa1ID { get; set; }
        public int Grupa2ID { get; set; }
        public int ID { get; set; }
        public int JednostkaID { get; set; }
        public string JednostkaKod { get; set; }
        public string Kod { get; set; }
        public string KodUDostawcy { get; set; }
        public TowarNadindeksDTO Nadindeks { get; set; }
        public string Nazwa { get; set; }
        public string NazwaUDostawcy { get; set; }
        public string Opis { get; set; }
        public decimal? OstatniaCenaNabycia { get; set; }
        public decimal? OstatniaCenaZakupu { get; set; }
        public int? OstatniaCenaZakupuWalutaID { get; set; }
        public string PKWiU { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public TowarRodzaj Rodzaj1 { get; set; }
        /// <summary>
        /// One TowarStanDTO per entry, each naming its own warehouse.
        /// </summary>
        public TowarStanDTO[] Stany { get; set; }
        public StawkaVATDTO VATSprzedaz { get; set; }
        public StawkaVATDTO VATZakup { get; set; }
        public bool ZawieraExcelaProdukcyjnego { get; set; }
    }
}
