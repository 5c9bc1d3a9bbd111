/*
 * List query for chat users by a free-text filter.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatUzytkownikZapytanieDTO : ListaZapytanieDTO
    {
        public string FiltrUniwersalny { get; set; }
    }
}
