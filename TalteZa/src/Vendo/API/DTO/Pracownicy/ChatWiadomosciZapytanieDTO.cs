/*
 * List query for messages in the given conversations, bounded by optional newer-than and
 * older-than message IDs.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatWiadomosciZapytanieDTO : ListaZapytanieDTO
    {
        public ChatKonwersacjaZapytanieDTO[] Konwersacje { get; set; }
        public int? NowszeNizId { get; set; }
        public int? StarszeNizId { get; set; }
    }
}
