namespace Vendo.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Document list query with a date range, ID lists, a payment state, a closed flag, a
    /// summary-only flag and sorting; it inherits synchronization fields from
    /// ListaDostosowanaZapytanieDTO and paging from ListaZapytanieDTO.
    /// </summary>
    public class DokumentZapytanieDTO : ListaDostosowanaZapytanieDTO
    {
        public DateTime? DataDo { get; set; }
        public DateTime? DataOd { get; set; }
        public DokumentZapytanieDataTyp DataTyp { get; set; }
        public int[] DokumentyID { get; set; }
        public string FiltrUniwersalny { get; set; }
        public int[] FormyPlatnosciID { get; set; }
        public int? ID { get; set; }
        public int[] Klienci1ID { get; set; }
        /// <summary>
        /// Non-nullable, so it is 0 unless set, unlike the nullable filters here.
        /// </summary>
        public int Limit { get; set; }
        public int[] RodzajeID { get; set; }
        public DokumentZapytanieSortowanie Sortowanie { get; set; }
        /// <summary>
        /// Extra sort keys beside Sortowanie, each carrying its own Malejaco flag, separate from
        /// SortowanieRosnaco.
        /// </summary>
        public DokumentZapytanieSortowanieDTO[] SortowanieDodatkowe { get; set; }
        public bool SortowanieRosnaco { get; set; }
        public DokumentZapytanieStanPlatnosci? StanPlatnosci { get; set; }
        public bool? Zamkniete { get; set; }
        public int? ZdarzeniaID { get; set; }
        public int? ZleceniaID { get; set; }
        public bool TylkoPodsumowanie { get; set; }
    }
}
