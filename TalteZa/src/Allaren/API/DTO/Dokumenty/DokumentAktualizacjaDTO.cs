/*
 * Names its target by the int DokumentID and refers to related records through SzukanyRekordDTO
 * and KlientSzukanyDTO objects, where DokumentDTO uses plain ids.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentAktualizacjaDTO
    {
        /// <summary>
        /// Data1 is the only non-nullable date, so it reads DateTime.MinValue when unset.
        /// </summary>
        public DateTime Data1 { get; set; }
        public DateTime? Data2 { get; set; }
        public DateTime? Data3 { get; set; }
        public DateTime? DataPlatnosci { get; set; }
        public int DokumentID { get; set; }
        public SzukanyRekordDTO FormaPlatnosci { get; set; }
        public SzukanyRekordDTO GrupaCen { get; set; }
        public KlientSzukanyDTO Klient1 { get; set; }
        public KlientSzukanyDTO Klient2 { get; set; }
        public string Opis { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public PoleUzytkownikaTrybEdycji PolaUzytkownikaTrybEdycji { get; set; }
        public string SposobRealizacji { get; set; }
    }
}
