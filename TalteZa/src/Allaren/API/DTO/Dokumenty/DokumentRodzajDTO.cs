/*
 * Holds nine boolean settings, an ID, Kod and Nazwa, a string array RealizacjaPrzez and two
 * integer settings. The booleans default to false.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentRodzajDTO
    {
        public bool CzyCenaBazowaJestCenaMinimalnaSprzedazy { get; set; }
        public bool CzyCenyAutomatyczne { get; set; }
        public bool CzyKorzystaZCenyMinimalnej { get; set; }
        public bool CzyMozeBycRealizowalny { get; set; }
        public bool CzySprzedazowy { get; set; }
        public bool CzyUzywaCenIndywidualnych { get; set; }
        public bool CzyWielomagazynowy { get; set; }
        public bool CzyWielowalutowy { get; set; }
        /// <summary>
        /// Nullable, so a missing default group is expressed as null. TrybCenIndywidualnych, in
        /// contrast, is a plain int that defaults to 0.
        /// </summary>
        public int? DomyslnaGrupaCenID { get; set; }
        public int ID { get; set; }
        public bool Klient2WedlugKlienta1 { get; set; }
        public string Kod { get; set; }
        public string Nazwa { get; set; }
        public string[] RealizacjaPrzez { get; set; }
        public int TrybCenIndywidualnych { get; set; }
    }
}
