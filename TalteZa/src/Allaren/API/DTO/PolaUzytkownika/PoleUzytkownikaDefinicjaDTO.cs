/*
 * Holds one field definition: three flags, ID, two names, a PoleUzytkownikaTyp and a
 * TypDanychRekordu. It also carries default values and optional dictionary and owner settings.
 */
namespace Allaren.API.DTO.PolaUzytkownika
{
    using System;
    using System.Collections.Generic;

    public class PoleUzytkownikaDefinicjaDTO
    {
        public bool CzyDomyslniePokazywana { get; set; }
        public bool CzyEdytowalna { get; set; }
        public bool CzyPosiadaOpis { get; set; }
        public int ID { get; set; }
        public int? LiczbaMiejscPoPrzecinku { get; set; }
        public string Nazwa { get; set; }
        public string NazwaWewnetrzna { get; set; }
        public int? SlownikID { get; set; }
        public int? SlownikRozmiarowkiID { get; set; }
        public PoleUzytkownikaTyp Typ { get; set; }
        public TypDanychRekordu TypObiektu { get; set; }
        /// <summary>
        /// Holds a single default string, while WartosciDomyslne holds an array. Nothing in this
        /// class keeps them consistent with each other or with Wielokrotna.
        /// </summary>
        public string WartoscDomyslna { get; set; }
        public string[] WartosciDomyslne { get; set; }
        public bool Wielokrotna { get; set; }
        public int? WlascicielRodzaj { get; set; }
        /// <summary>
        /// Nullable, unlike TypObiektu, so the owner type and WlascicielRodzaj may both be absent.
        /// </summary>
        public TypDanychRekordu? WlascicielTypDanych { get; set; }
        public int[] WlascicielWykluczoneRodzaje { get; set; }
    }
}
