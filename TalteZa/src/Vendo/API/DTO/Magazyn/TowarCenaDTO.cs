namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One product price in a price group and a currency, with net and gross amounts, a default
    /// flag, and group and currency codes beside their IDs.
    /// </summary>
    public class TowarCenaDTO
    {
        public decimal CenaBrutto { get; set; }
        public decimal CenaNetto { get; set; }
        public bool Domyslny { get; set; }
        public int GrupaCenID { get; set; }
        public string GrupaCenKod { get; set; }
        public int ID { get; set; }
        public int TowarID { get; set; }
        public int WalutaID { get; set; }
        public string WalutaKod { get; set; }
    }
}
