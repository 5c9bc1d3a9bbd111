/*
 * Entry in EtapProceduryDTO.Odpowiedzi. ID is nullable, so an entry may carry Tresc without an ID.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class EtapProceduryOdpowiedzDTO
    {
        public int? ID { get; set; }
        public string Tresc { get; set; }
    }
}
