/*
 * List query for conversations: free-text filter over the fields named in FiltrUniwersalnyPola,
 * IDs, a Limit and an optional user.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatKonwersacjeZapytanieDTO : ListaZapytanieDTO
    {
        public string FiltrUniwersalny { get; set; }
        public string[] FiltrUniwersalnyPola { get; set; }
        public int[] KonwersacjeID { get; set; }
        public int Limit { get; set; }
        public int? UzytkownikID { get; set; }
    }
}
