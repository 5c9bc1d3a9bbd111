/*
 * Extends ListaZapytanieDTO with Ankieta fields but no ID. ZwrocUtworzonyRekord stays false unless
 * set, and PracownikID, SzablonID and ZdarzenieID default to 0.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AnkietaNowaZapytanieDTO : ListaZapytanieDTO
    {
        public string Nazwa { get; set; }
        public int PracownikID { get; set; }
        public PoleUzytkownikaWartoscDTO[] PytaniaWartosci { get; set; }
        public int SzablonID { get; set; }
        public int ZdarzenieID { get; set; }
        public bool ZwrocUtworzonyRekord { get; set; }
    }
}
