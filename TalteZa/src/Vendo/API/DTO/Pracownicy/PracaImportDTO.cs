/*
 * Imported work entry: start time, IloscRBH as a decimal, the linked record, and the employee
 * found by SzukanyRekordDTO.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class PracaImportDTO
    {
        public DateTime DataRozpoczecia { get; set; }
        public decimal IloscRBH { get; set; }
        public TIDDTO ObiektPowiazanyTID { get; set; }
        public SzukanyRekordDTO Pracownik { get; set; }
    }
}
