/*
 * One payment as returned: operation date, number, description, amount, currency and payment form
 * by ID and code, the client by ID and name, its state and its settlements.
 */
namespace Vendo.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public class PlatnoscDTO
    {
        public DateTime DataOperacji { get; set; }
        public int FormaPlatnosciID { get; set; }
        public string FormaPlatnosciKod { get; set; }
        public int ID { get; set; }
        public int KlientID { get; set; }
        public string KlientNazwa { get; set; }
        /// <summary>
        /// Kwota and PozostaloDoRozliczenia are decimals, so amounts keep their exact decimal
        /// digits.
        /// </summary>
        public decimal Kwota { get; set; }
        public string Numer { get; set; }
        public string Opis { get; set; }
        public decimal PozostaloDoRozliczenia { get; set; }
        /// <summary>
        /// Rozliczenia holds full settlement records, while RozrachunkiID only lists IDs.
        /// </summary>
        public RozliczenieDTO[] Rozliczenia { get; set; }
        public int? RejestrID { get; set; }
        public int[] RozrachunkiID { get; set; }
        public StanPlatnosci Stan { get; set; }
        /// <summary>
        /// Every named PlatnosciTyp member equals 1, so Typ reads the same whichever alias was set.
        /// </summary>
        public PlatnosciTyp Typ { get; set; }
        public int WalutaID { get; set; }
        public string WalutaKod { get; set; }
        public bool Zaksiegowane { get; set; }
    }
}
