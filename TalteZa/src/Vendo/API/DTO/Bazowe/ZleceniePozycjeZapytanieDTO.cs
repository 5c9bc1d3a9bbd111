/*
 * Query record extending ListaZapytanieDTO. Every flag and date is nullable, so each can be left
 * null. Serie, ZleceniaID and ZleceniePozycjeID are arrays, so each can carry several values at
 * once.
 */
namespace Vendo.API.DTO.Bazowe
{
    using System;
    using System.Collections.Generic;

    public class ZleceniePozycjeZapytanieDTO : ListaZapytanieDTO
    {
        public bool? Anulowane { get; set; }
        public DateTime? DataDo { get; set; }
        public DateTime? DataOd { get; set; }
        public string FiltrUniwersalny { get; set; }
        public int? PozycjePodrzedneDlaPozycjiID { get; set; }
        public bool? Przedplanowane { get; set; }
        public bool? Realizowane { get; set; }
        public string[] Serie { get; set; }
        public bool? Wykonane { get; set; }
        public bool? Zawieszone { get; set; }
        public int[] ZleceniaID { get; set; }
        public int[] ZleceniePozycjeID { get; set; }
    }
}
