namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    public class WidokElementStylDTO
    {
        public string CzcionkaKolor { get; set; }
        public bool? CzcionkaPogrubienie { get; set; }
        public string TloKolor { get; set; }
    }
}
