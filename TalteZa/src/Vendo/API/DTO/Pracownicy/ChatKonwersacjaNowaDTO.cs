/*
 * A new conversation or, when Kanal is true, a channel, with title, participants and an optional
 * linked record given by RekordID and TypDanych.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatKonwersacjaNowaDTO
    {
        public bool Kanal { get; set; }
        public int? RekordID { get; set; }
        public Allaren.API.DTO.TypDanychRekordu? TypDanych { get; set; }
        public string Tytul { get; set; }
        public ChatOdbiorcaWiadomosciDTO[] Uczestnicy { get; set; }
    }
}
