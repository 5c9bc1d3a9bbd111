/*
 * Search query: the query string and names of extra fields to return.
 */
namespace Vendo.API.DTO.Wyszukiwarka
{
    using System;
    using System.Collections.Generic;

    public class WyszukiwarkaZapytanieDTO : ListaZapytanieDTO
    {
        public string Zapytanie { get; set; }
        public string[] ZwracanePolaDodatkowe { get; set; }
    }
}
