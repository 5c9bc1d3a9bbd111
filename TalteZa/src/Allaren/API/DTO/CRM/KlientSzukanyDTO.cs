/*
 * Identifies a Klient by an optional ID or a NIP string; either may be left null.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class KlientSzukanyDTO
    {
        public int? ID { get; set; }
        public string NIP { get; set; }
    }
}
