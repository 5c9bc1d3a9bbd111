namespace Vendo.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Price quote: gross, net and zero prices, a percent discount and the currency as a named
    /// record.
    /// </summary>
    public class WycenaDTO
    {
        public decimal CenaBrutto { get; set; }
        public decimal CenaNetto { get; set; }
        public decimal CenaZero { get; set; }
        public decimal UpustProcent { get; set; }
        public RekordZNazwaDTO Waluta { get; set; }
    }
}
