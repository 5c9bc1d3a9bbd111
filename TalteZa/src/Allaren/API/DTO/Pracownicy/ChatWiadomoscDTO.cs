/*
 * Holds ID, KonwersacjaID, NadawcaID and Tresc, plus a non-nullable DataWyslania that is
 * DateTime.MinValue if unset.
 */
namespace Allaren.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatWiadomoscDTO
    {
        public DateTime DataWyslania { get; set; }
        public int ID { get; set; }
        public int KonwersacjaID { get; set; }
        public int NadawcaID { get; set; }
        public string Tresc { get; set; }
    }
}
