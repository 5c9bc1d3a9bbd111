namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One list row: its string cell values and a link string.
    /// </summary>
    public class ListaDanychWierszDTO
    {
        public string Odnosnik { get; set; }
        public string[] Wartosci { get; set; }
    }
}
