/*
 * Describes one view element: its WidokElementTyp and its grid placement by Wiersz and Kolumna
 * with spans. It also carries width with its RozmiarTyp, two alignments, font, style, data and
 * value strings.
 */
namespace Allaren.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    public class WidokElementDTO
    {
        public VendoColorName CzcionkaKolor { get; set; }
        public string CzcionkaNazwa { get; set; }
        public ListaDanychDTO Dane { get; set; }
        public string Format { get; set; }
        public string ID { get; set; }
        /// <summary>
        /// Kolumna, Wiersz and their Rozpietosc counterparts are plain ints, so an unset element
        /// sits at position 0 with span 0.
        /// </summary>
        public int Kolumna { get; set; }
        public string KolumnaID { get; set; }
        public int KolumnaRozpietosc { get; set; }
        public string Odnosnik { get; set; }
        public bool PolePowiazane { get; set; }
        public WidokSekcja Sekcja { get; set; }
        public WidokElementStylDTO Styl { get; set; }
        public int Szerokosc { get; set; }
        public RozmiarTyp SzerokoscTyp { get; set; }
        public string TekstDomyslny { get; set; }
        public bool TylkoDoOdczytu { get; set; }
        /// <summary>
        /// Defaults to CheckBox, the 0 member of WidokElementTyp.
        /// </summary>
        public WidokElementTyp Typ { get; set; }
        public string Wartosc { get; set; }
        public int Wiersz { get; set; }
        public int WierszRozpietosc { get; set; }
        /// <summary>
        /// Both alignments use the same enum type, RaportMobilnyDefinicjaWidokElementWyrownanie.
        /// </summary>
        public RaportMobilnyDefinicjaWidokElementWyrownanie WyrownaniePionowe { get; set; }
        public RaportMobilnyDefinicjaWidokElementWyrownanie WyrownaniePoziome { get; set; }
    }
}
