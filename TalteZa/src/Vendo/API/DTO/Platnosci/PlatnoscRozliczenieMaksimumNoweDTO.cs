/*
 * Request to settle two accounts, left and right, each found by SzukanyRekordDTO, using the chosen
 * MetodaRozliczenia.
 */
namespace Vendo.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public class PlatnoscRozliczenieMaksimumNoweDTO
    {
        public MetodaRozliczeniaMaksymalnego MetodaRozliczenia { get; set; }
        public SzukanyRekordDTO RozrachunekLewy { get; set; }
        public SzukanyRekordDTO RozrachunekPrawy { get; set; }
    }
}
