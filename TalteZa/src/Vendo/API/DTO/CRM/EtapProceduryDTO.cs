/*
 * Pairs a Pytanie string with an array of EtapProceduryOdpowiedzDTO entries.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class EtapProceduryDTO
    {
        public EtapProceduryOdpowiedzDTO[] Odpowiedzi { get; set; }
        public string Pytanie { get; set; }
    }
}
