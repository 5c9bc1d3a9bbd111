/*
 * Holds ID, a nullable DokumentID, a date, two number strings, a currency code and a decimal
 * WartoscWal.
 */
namespace Allaren.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public class RozliczenieDTO
    {
        public DateTime DataRozliczenia { get; set; }
        public int? DokumentID { get; set; }
        public int ID { get; set; }
        public string Numer { get; set; }
        public string NumerPlatnosci { get; set; }
        public string WalutaKod { get; set; }
        public decimal WartoscWal { get; set; }
    }
}
