/*
 * Event list query based on ListaZapytanieDTO. Most filters are plain bools and ints that default
 * to false and 0 when unset. Only DataOd, DataDo, KlientID, MailTyp, WpisujacyID and ZlecenieID
 * are nullable, so those alone can be left unspecified as null.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzenieZapytanieDTO : ListaZapytanieDTO
    {
        public bool Aktywne { get; set; }
        public bool BezAnulowanych { get; set; }
        public bool BezWRealizacji { get; set; }
        public bool BezWykonanych { get; set; }
        public bool BezZdarzenWpisujacego { get; set; }
        public DateTime? DataDo { get; set; }
        public DateTime? DataOd { get; set; }
        /// <summary>
        /// Non-nullable, so an unset filter is BezSpraw (0), not Wszystkie.
        /// </summary>
        public ListaZdarzenFiltrSpraw FiltrSpraw { get; set; }
        public string FiltrUniwersalny { get; set; }
        public int? KlientID { get; set; }
        public MailTyp? MailTyp { get; set; }
        public int PozycjePodrzedneDlaPozycjiID { get; set; }
        public int PracownikID { get; set; }
        public int[] RodzajeID { get; set; }
        /// <summary>
        /// The primary sort key, whose direction is given by SortowanieMalejaco.
        /// SortowanieDodatkowe holds any further keys as an array.
        /// </summary>
        public ZdarzenieZapytanieSortowanie Sortowanie { get; set; }
        public ZdarzenieZapytanieSortowanieDTO[] SortowanieDodatkowe { get; set; }
        public bool SortowanieMalejaco { get; set; }
        public int SprawaID { get; set; }
        public bool TylkoPodsumowanie { get; set; }
        public PracownikLubGrupa Wlasciciel { get; set; }
        public int? WpisujacyID { get; set; }
        public int[] ZdarzeniaID { get; set; }
        public int? ZlecenieID { get; set; }
    }
}
