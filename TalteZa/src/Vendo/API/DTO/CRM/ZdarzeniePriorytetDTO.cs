/*
 * Event ID with a nullable Priorytet, so null differs from 0.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzeniePriorytetDTO
    {
        public int? Priorytet { get; set; }
        public int ZdarzenieID { get; set; }
    }
}
