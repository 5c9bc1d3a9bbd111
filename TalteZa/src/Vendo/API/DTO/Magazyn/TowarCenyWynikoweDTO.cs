namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Resulting product prices held by TowarDTO.CenyWynikowe: gross, net and CenaNetto0 amounts, a
    /// discount and a currency ID.
    /// </summary>
    public class TowarCenyWynikoweDTO
    {
        public decimal CenaBrutto { get; set; }
        public decimal CenaNetto { get; set; }
        public decimal CenaNetto0 { get; set; }
        public decimal Upust { get; set; }
        public int WalutaID { get; set; }
    }
}
