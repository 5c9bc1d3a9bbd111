/*
 * One status entry of a record: name, description, date, the linked employee, and whether it is
 * current.
 */
namespace Vendo.API.DTO.Statusy
{
    using System;
    using System.Collections.Generic;

    public class StatusDTO
    {
        public bool Aktualny { get; set; }
        public DateTime DataStatusu { get; set; }
        public int ID { get; set; }
        public string Nazwa { get; set; }
        public string Opis { get; set; }
        public SzukanyRekordDTO Pracownik { get; set; }
    }
}
