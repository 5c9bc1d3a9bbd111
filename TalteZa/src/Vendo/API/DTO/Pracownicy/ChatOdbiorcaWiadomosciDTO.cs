/*
 * One recipient or participant: an ID read according to the member type in Typ.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatOdbiorcaWiadomosciDTO
    {
        public int ID { get; set; }
        public TalteZa.Entities.ConversationMemberType Typ { get; set; }
    }
}
