/*
 * Carries one Pozycja entry of a Zlecenie as settable properties with no logic. Every property
 * except ZlecenieID is nullable or a reference type, so any other value left unset stays null.
 */
namespace Allaren.API.DTO.Bazowe
{
    using System;
    using System.Collections.Generic;

    public class PozycjaZleceniaDTO
    {
        public DateTime? DataRealizacji { get; set; }
        public int? ID { get; set; }
        public decimal? Ilosc { get; set; }
        public int? KlientID { get; set; }
        public string Kod { get; set; }
        public int? MaterialGlownyID { get; set; }
        public decimal? NarzutX { get; set; }
        public decimal? NarzutY { get; set; }
        public decimal? NarzutZ { get; set; }
        public string Nazwa { get; set; }
        public int? OdpowiedzialnyID { get; set; }
        public string Opis { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        /// <summary>
        /// The name PozycjaNadrzedanaID here differs from PozycjaNadrzednaID in ZleceniePozycjaDTO,
        /// so copying between the two types by property name does not pair these fields.
        /// </summary>
        public int? PozycjaNadrzedanaID { get; set; }
        public decimal? PrzelicznikDoPozycjiNadrzednej { get; set; }
        public StrukturaKonstrukcyjnaRodzaj? RodzajPozycjiZlecenia { get; set; }
        public int? TowarID { get; set; }
        public decimal? WymiarX { get; set; }
        public decimal? WymiarY { get; set; }
        public decimal? WymiarZ { get; set; }
        /// <summary>
        /// ZlecenieID is a plain int, so an object built without setting it carries 0.
        /// </summary>
        public int ZlecenieID { get; set; }
    }
}
