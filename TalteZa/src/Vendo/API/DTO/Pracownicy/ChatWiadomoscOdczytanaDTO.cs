/*
 * Read receipt for one message in one conversation, with an optional user.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatWiadomoscOdczytanaDTO
    {
        public int KonwersacjaID { get; set; }
        public int? UzytkownikID { get; set; }
        public int WiadomoscID { get; set; }
    }
}
