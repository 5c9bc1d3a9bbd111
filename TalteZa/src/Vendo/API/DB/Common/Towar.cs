/*
 * Plain data record of twelve string properties. Every one, including CenaBazowa, Ceny and Stany,
 * is typed string rather than a number or a collection; no conversion happens here.
 */
namespace Vendo.API.DB.Common
{
    using System;
    using System.Collections.Generic;

    public class Towar
    {
        public string CenaBazowa { get; set; }
        public string CenaBazowaWalutaID { get; set; }
        public string CenaDomyslna { get; set; }
        public string CenaDomyslnaWalutaID { get; set; }
        public string CenaKgoNetto { get; set; }
        public string CenaSrednia { get; set; }
        public string Ceny { get; set; }
        public string CenyWynikowe { get; set; }
        public string OstatniaCenaNabycia { get; set; }
        public string OstatniaCenaZakupu { get; set; }
        public string OstatniaCenaZakupuWalutaID { get; set; }
        public string Stany { get; set; }
    }
}
