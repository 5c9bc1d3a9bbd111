namespace Vendo.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Mobile report view: its elements placed on a grid whose rows and columns are each sized by a
    /// type and a value.
    /// </summary>
    public class RaportMobilnyDefinicjaWidokDTO
    {
        public WidokElementDTO[] Elementy { get; set; }
        public RaportMobilnyDefinicjaWidokPolozenieDTO[] Kolumny { get; set; }
        public RaportMobilnyDefinicjaWidokPolozenieDTO[] Wiersze { get; set; }
    }
}
