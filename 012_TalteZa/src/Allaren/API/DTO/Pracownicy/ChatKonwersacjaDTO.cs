namespace Allaren.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatKonwersacjaDTO
    {
        public int ID { get; set; }
        public int? OstatniaOdczytanaPrzezUzytkownika { get; set; }
        public int? OstatniaWiadomoscID { get; set; }
        public int? PierwszaWiadomoscID { get; set; }
        public string Tytul { get; set; }
        public ChatKonwersacjaUczestnikDTO[] Uczestnicy { get; set; }
    }
}
