namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Stock of one product in one warehouse: real and commercial levels, expected and demanded
    /// quantities, with the warehouse name and unit code given beside the IDs.
    /// </summary>
    public class TowarStanDTO
    {
        public int ID { get; set; }
        public string JednostkaKod { get; set; }
        public int MagazynID { get; set; }
        public string MagazynNazwa { get; set; }
        public decimal Oczekiwane { get; set; }
        public decimal StanHandlowy { get; set; }
        public decimal StanRzeczywisty { get; set; }
        public int TowarID { get; set; }
        public decimal Zapotrzebowanie { get; set; }
    }
}
