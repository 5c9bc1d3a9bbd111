namespace Vendo.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    public class RaportMobilnyDefinicjaWidokDTO
    {
        public WidokElementDTO[] Elementy { get; set; }
        public string[] Kolumny { get; set; }
        public string[] Wiersze { get; set; }
    }
}
