/*
 * Extends ListaZapytanieDTO with ID, Nazwa, PytaniaWartosci and a ZwrocZaktualizowanyRekord flag
 * that stays false unless set.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AnkietaAktualizacjaZapytanieDTO : ListaZapytanieDTO
    {
        public int ID { get; set; }
        public string Nazwa { get; set; }
        public PoleUzytkownikaWartoscDTO[] PytaniaWartosci { get; set; }
        public bool ZwrocZaktualizowanyRekord { get; set; }
    }
}
