namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Individual price rule: a time window, a quantity threshold, a discount and a percent
    /// discount, a currency, and nullable links to client, product, groups, unit, payment form and
    /// marketing action.
    /// </summary>
    public class CenaIndywidualnaDTO
    {
        /// <summary>
        /// This and the other nullable link fields stay null unless set, unlike the plain int
        /// fields such as Rodzaj, Typ and Poziom.
        /// </summary>
        public int? AkcjaID { get; set; }
        /// <summary>
        /// CzasDo and CzasOd are non-nullable, so every rule carries both bounds.
        /// </summary>
        public DateTime CzasDo { get; set; }
        public DateTime CzasOd { get; set; }
        public bool CzyPromocja { get; set; }
        public bool CzyTylkoDlaKlientowAkcjiMarketingowej { get; set; }
        public DateTime DataUtworzenia { get; set; }
        public bool DlaSprzedazy { get; set; }
        public int? FormaPlatnosciID { get; set; }
        public int? Grupa1 { get; set; }
        public int? GrupaCenID { get; set; }
        public int ID { get; set; }
        public int? JednostkaAlternatywnaOpakowaniaID { get; set; }
        public int? JednostkaID { get; set; }
        public int? KlientID { get; set; }
        public decimal OdIlosci { get; set; }
        public int Poziom { get; set; }
        public int Rodzaj { get; set; }
        public int? RodzajKlientaID { get; set; }
        public int? TowarID { get; set; }
        public int Typ { get; set; }
        public int? TypAplikacji { get; set; }
        public int? TypSprzedazyZakupu { get; set; }
        public decimal Upust { get; set; }
        public decimal UpustProcent { get; set; }
        public RekordZNazwaDTO Waluta { get; set; }
    }
}
