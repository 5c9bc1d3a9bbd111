/*
 * Carries an Ankieta record with PytaniaDefinicje, PytaniaSlowniki and PytaniaWartosci as
 * independent arrays, so nothing in this type keeps them in step. Non-nullable fields such as ID
 * and DataUtworzenia read 0 or DateTime.MinValue when unset.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AnkietaDTO
    {
        public DateTime DataUtworzenia { get; set; }
        public int ID { get; set; }
        public string Nazwa { get; set; }
        public int PracownikID { get; set; }
        public PoleUzytkownikaDefinicjaDTO[] PytaniaDefinicje { get; set; }
        public SlownikUzytkownikaDTO[] PytaniaSlowniki { get; set; }
        public PoleUzytkownikaWartoscDTO[] PytaniaWartosci { get; set; }
        public int SzablonID { get; set; }
        public string SzablonNazwa { get; set; }
        public int ZdarzenieID { get; set; }
    }
}
