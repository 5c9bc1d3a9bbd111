/*
 * Holds four quantity decimals, a WartoscZamowienia decimal, a name and three RekordZNazwaDTO
 * references.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class ZamowienieInfoDTO
    {
        public decimal IloscAnulowana { get; set; }
        /// <summary>
        /// Stored as its own field, not computed, so nothing in this class keeps it consistent with
        /// IloscZamowiona, IloscZrealizowana and IloscAnulowana.
        /// </summary>
        public decimal IloscPozostalaDoRealizacji { get; set; }
        public decimal IloscZamowiona { get; set; }
        public decimal IloscZrealizowana { get; set; }
        public RekordZNazwaDTO Jednostka { get; set; }
        public string NazwaPozycji { get; set; }
        public RekordZNazwaDTO Towar { get; set; }
        public RekordZNazwaDTO Waluta { get; set; }
        public decimal WartoscZamowienia { get; set; }
    }
}
