namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Element style with font and background colors and a nullable bold flag; each color defaults
    /// to None, value 0.
    /// </summary>
    public class WidokElementStylDTO
    {
        public VendoColorName CzcionkaKolor { get; set; }
        public bool? CzcionkaPogrubienie { get; set; }
        public VendoColorName TloKolor { get; set; }
    }
}
