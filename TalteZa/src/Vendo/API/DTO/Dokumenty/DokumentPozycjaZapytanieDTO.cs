namespace Vendo.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Document line query filtering by document IDs and line IDs on top of list paging.
    /// </summary>
    public class DokumentPozycjaZapytanieDTO : ListaZapytanieDTO
    {
        public int[] DokumentyID { get; set; }
        public int[] PozycjeID { get; set; }
    }
}
