namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Product feature as a name and value string pair.
    /// </summary>
    public class TowarCechaDTO
    {
        public string Nazwa { get; set; }
        public string Wartosc { get; set; }
    }
}
