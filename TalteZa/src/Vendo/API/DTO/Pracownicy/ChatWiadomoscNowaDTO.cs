/*
 * A new message: text, optional sender and conversation, and recipients both as ID-type pairs and
 * as PracownikGrupaZapytanieDTO queries.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatWiadomoscNowaDTO
    {
        public ChatOdbiorcaWiadomosciDTO[] IdentyfikatoryOdbiorcow { get; set; }
        public int? KonwersacjaID { get; set; }
        public int? NadawcaID { get; set; }
        public PracownikGrupaZapytanieDTO[] Odbiorcy { get; set; }
        public string Tresc { get; set; }
    }
}
