/*
 * Extends DokumentNowyDTO with one extra SzukanyRekordDTO reference, MagazynPrzeciwstawny.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentMMNowyDTO : DokumentNowyDTO
    {
        public SzukanyRekordDTO MagazynPrzeciwstawny { get; set; }
    }
}
