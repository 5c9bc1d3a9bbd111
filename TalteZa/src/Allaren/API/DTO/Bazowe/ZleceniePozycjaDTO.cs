/*
 * Carries a Pozycja record as plain properties with no logic. Compared with PozycjaZleceniaDTO, it
 * adds LPStruktury, PozycjaNadrzednaKod, TowarJednostkaID, TowarKod and TypZlecenia, drops
 * KlientID, and makes ID non-nullable.
 */
namespace Allaren.API.DTO.Bazowe
{
    using System;
    using System.Collections.Generic;

    public class ZleceniePozycjaDTO
    {
        public DateTime? DataRealizacji { get; set; }
        public int ID { get; set; }
        /// <summary>
        /// Ilosc is int? here but decimal? in PozycjaZleceniaDTO, so copying a quantity into this
        /// type needs an explicit cast. The cast truncates, so 2.7 becomes 2.
        /// </summary>
        public int? Ilosc { get; set; }
        public string Kod { get; set; }
        public string LPStruktury { get; set; }
        public int? MaterialGlownyID { get; set; }
        public decimal? NarzutX { get; set; }
        public decimal? NarzutY { get; set; }
        public decimal? NarzutZ { get; set; }
        public string Nazwa { get; set; }
        public int? OdpowiedzialnyID { get; set; }
        public string Opis { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public int? PozycjaNadrzednaID { get; set; }
        public string PozycjaNadrzednaKod { get; set; }
        public decimal? PrzelicznikDoPozycjiNadrzednej { get; set; }
        /// <summary>
        /// RodzajPozycjiZlecenia is a plain int here rather than StrukturaKonstrukcyjnaRodzaj?, so
        /// it defaults to 0 and cannot hold null.
        /// </summary>
        public int RodzajPozycjiZlecenia { get; set; }
        public int? TowarID { get; set; }
        public int? TowarJednostkaID { get; set; }
        public string TowarKod { get; set; }
        public int TypZlecenia { get; set; }
        public decimal? WymiarX { get; set; }
        public decimal? WymiarY { get; set; }
        public decimal? WymiarZ { get; set; }
        public int ZlecenieID { get; set; }
    }
}
