/*
 * Document summary with two dates, full number, currency, gross and net values and the amount
 * paid; RaportZadluzeniaDTO lists these in a debt report.
 */
namespace Vendo.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class Dokument2DTO
    {
        public DateTime Data1 { get; set; }
        public DateTime DataPlatnosci { get; set; }
        public int ID { get; set; }
        public string NumerPelny { get; set; }
        public RekordZNazwaDTO Waluta { get; set; }
        public decimal WartoscBrutto { get; set; }
        public decimal WartoscNetto { get; set; }
        public decimal Zaplacono { get; set; }
    }
}
