/*
 * Extends ListaDostosowanaZapytanieDTO with many optional filters: id and group arrays, a
 * universal text filter with its field list, and stock and activity options. It also carries
 * sorting, a limit, returned extra fields and nested price options.
 */
namespace Allaren.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    public class TowarZapytanieDTO : ListaDostosowanaZapytanieDTO
    {
        public TowarAktywnosc[] Aktywnosci { get; set; }
        public bool BezStanowZerowych { get; set; }
        /// <summary>
        /// Nullable, so it may be null whatever BezStanowZerowych holds; nothing in this class ties
        /// the two together.
        /// </summary>
        public BezStanowZerowychWzgledem? BezStanowZerowychWzgledem { get; set; }
        /// <summary>
        /// Embeds a whole TowarCenyWynikoweZapytanieDTO, which itself derives from
        /// ListaZapytanieDTO.
        /// </summary>
        public TowarCenyWynikoweZapytanieDTO CenyWynikoweZapytanie { get; set; }
        public int? DokumentID { get; set; }
        public string EAN { get; set; }
        public string FiltrUniwersalny { get; set; }
        public string[] FiltrUniwersalnyPola { get; set; }
        public int[] Grupy1ID { get; set; }
        public int[] Grupy2ID { get; set; }
        public int[] GrupyCen { get; set; }
        public int? KlientID { get; set; }
        /// <summary>
        /// Null leaves Limit unspecified, which is distinct from 0.
        /// </summary>
        public int? Limit { get; set; }
        public int? MagazynID { get; set; }
        public TowarNadindeksRodzaj NadindeksRodzaj { get; set; }
        public TowarRodzaj[] Rodzaje1 { get; set; }
        public TowarZapytanieSortowanieDTO[] Sortowanie { get; set; }
        public int[] TowaryID { get; set; }
        public bool ZPodgrupami { get; set; }
        public string[] ZwracanePolaDodatkowe { get; set; }
        public ZwracanePoleParametrDTO[] ZwracanePolaParametry { get; set; }
    }
}
