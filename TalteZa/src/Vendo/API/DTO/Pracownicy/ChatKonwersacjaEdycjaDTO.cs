/*
 * Edit of an existing conversation by ID: its title and participants, each given by ID and member
 * type.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatKonwersacjaEdycjaDTO
    {
        public int ID { get; set; }
        public string Tytul { get; set; }
        public ChatOdbiorcaWiadomosciDTO[] Uczestnicy { get; set; }
    }
}
