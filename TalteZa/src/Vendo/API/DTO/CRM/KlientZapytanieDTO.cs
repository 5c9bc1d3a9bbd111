/*
 * Client list query based on ListaDostosowanaZapytanieDTO. It combines array filters, a
 * FiltrUniwersalny string, an optional context client with its KontekstTryb, a nullable Limit and
 * OpiekunID, sorting, and ZwracanePolaParametry.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class KlientZapytanieDTO : ListaDostosowanaZapytanieDTO
    {
        public KlientAktywnosc[] Aktywnosci { get; set; }
        public string FiltrUniwersalny { get; set; }
        public int[] KlienciID { get; set; }
        public int? KlientKontekstID { get; set; }
        public KlientZapytanieKontekstTryb? KontekstTryb { get; set; }
        public int? Limit { get; set; }
        public int? OpiekunID { get; set; }
        /// <summary>
        /// KlientZapytanieSortowanieDTO has no direction flag, unlike
        /// ZlecenieZapytanieSortowanieDTO.
        /// </summary>
        public KlientZapytanieSortowanieDTO[] Sortowanie { get; set; }
        public KlientTyp[] Typy { get; set; }
        public ZwracanePoleParametrDTO[] ZwracanePolaParametry { get; set; }
    }
}
