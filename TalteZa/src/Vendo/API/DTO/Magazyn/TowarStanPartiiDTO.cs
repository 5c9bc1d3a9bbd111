namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Stock of one batch of a product in one warehouse: batch number, quantity, unit code and
    /// warehouse name, with their IDs.
    /// </summary>
    public class TowarStanPartiiDTO
    {
        public int ID { get; set; }
        public string JednostkaKod { get; set; }
        public int MagazynID { get; set; }
        public string MagazynNazwa { get; set; }
        public string NumerPartii { get; set; }
        public decimal Stan { get; set; }
        public int TowarID { get; set; }
    }
}
