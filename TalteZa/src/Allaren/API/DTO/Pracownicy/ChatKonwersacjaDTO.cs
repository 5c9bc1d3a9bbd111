/*
 * Holds one conversation's state: ID, a Kanal flag, Tytul and participants. It also carries
 * optional message markers, the last message's date and a linked record.
 */
namespace Allaren.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatKonwersacjaDTO
    {
        public int ID { get; set; }
        public bool Kanal { get; set; }
        public int? OstatniaOdczytanaPrzezUzytkownika { get; set; }
        public int? OstatniaWiadomoscID { get; set; }
        public DateTime? DataOstatniejWiadomosci { get; set; }
        public int? PierwszaWiadomoscID { get; set; }
        /// <summary>
        /// RekordID and TypDanych are each nullable and set independently, and nothing in this
        /// class requires them to be null together.
        /// </summary>
        public int? RekordID { get; set; }
        public Allaren.API.DTO.TypDanychRekordu? TypDanych { get; set; }
        public string Tytul { get; set; }
        public ChatKonwersacjaUczestnikDTO[] Uczestnicy { get; set; }
    }
}
