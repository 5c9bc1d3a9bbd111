/*
 * List query for a user's unread messages; OstatniaSynchronizacjaDataCzas may be left null.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatWiadomosciNieodczytaneZapytanieDTO : ListaZapytanieDTO
    {
        public DateTime? OstatniaSynchronizacjaDataCzas { get; set; }
        public int UzytkownikID { get; set; }
    }
}
