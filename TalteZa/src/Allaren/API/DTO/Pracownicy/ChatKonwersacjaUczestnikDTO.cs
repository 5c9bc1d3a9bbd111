/*
 * Links an ID to a KonwersacjaID, with an optional last-read message ID and a
 * ConversationMemberType from TalteZa.Entities.
 */
namespace Allaren.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatKonwersacjaUczestnikDTO
    {
        public int ID { get; set; }
        public int KonwersacjaID { get; set; }
        public int? OstatniaOdczytanaWiadomoscID { get; set; }
        public TalteZa.Entities.ConversationMemberType Typ { get; set; }
    }
}
