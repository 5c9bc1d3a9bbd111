/*
 * Query filter for Zlecenie lists that extends ListaZapytanieDTO. ProcesZapytanieDTO and
 * ProjektZapytanieDTO derive from it without adding members, so every field here applies to both
 * of them.
 */
namespace Vendo.API.DTO.Bazowe
{
    using System;
    using System.Collections.Generic;

    public class ZlecenieZapytanieDTO : ListaZapytanieDTO
    {
        /// <summary>
        /// The four Bez flags are plain bools, so any flag left unset holds false.
        /// </summary>
        public bool BezAnulowanych { get; set; }
        public bool BezPlanowanych { get; set; }
        public bool BezPrzedplanowanych { get; set; }
        public bool BezWykonanych { get; set; }
        public DateTime? DataDo { get; set; }
        public DateTime? DataOd { get; set; }
        public string FiltrUniwersalny { get; set; }
        public int? KlientID { get; set; }
        public int? PracownikOdpowiedzialnyID { get; set; }
        public int? RodzajID { get; set; }
        /// <summary>
        /// Each entry pairs a ZlecenieZapytanieSortowanie field with a Malejaco flag. That enum's
        /// only member is DataUtworzenia.
        /// </summary>
        public ZlecenieZapytanieSortowanieDTO[] Sortowanie { get; set; }
        public bool TylkoPodsumowanie { get; set; }
        public int[] ZleceniaID { get; set; }
    }
}
