/*
 * Plain data for an AnkietaSzablon record. Its four non-nullable DateTime fields read
 * DateTime.MinValue when unset, GrupaKlientaID, HandlowiecID and ZdarzenieRodzaj may be null, and
 * the int counts and ids default to 0.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AnkietaSzablonDTO
    {
        public DateTime DataModyfikacji { get; set; }
        public DateTime DataRozpoczecia { get; set; }
        public DateTime DataUtworzenia { get; set; }
        public DateTime DataZakonczecia { get; set; }
        public int? GrupaKlientaID { get; set; }
        public int? HandlowiecID { get; set; }
        public int ID { get; set; }
        public int MinimalnaLiczbaOdpowiedzi { get; set; }
        public string Nazwa { get; set; }
        public string Opis { get; set; }
        public int? ZdarzenieRodzaj { get; set; }
        public int ZestawWartosciDowolnychID { get; set; }
    }
}
