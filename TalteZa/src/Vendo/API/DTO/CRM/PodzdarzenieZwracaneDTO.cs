/*
 * Returned form. Unlike the create and update payloads, ID and PracownikID are nullable.
 * StanRealizacji uses the TalteZa.Entities enum, not ZdarzenieStanRealizacji.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class PodzdarzenieZwracaneDTO
    {
        public int? ID { get; set; }
        public string Opis { get; set; }
        public string Polecenie { get; set; }
        public int? PracownikID { get; set; }
        public TalteZa.Entities.EventEmployeeRealizationStates StanRealizacji { get; set; }
        public TalteZa.Entities.EventEmployeeTypes Typ { get; set; }
        public int ZdarzenieID { get; set; }
    }
}
