/*
 * Carries only a nullable ZdarzenieID, so the event may be left unspecified.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzeniePrzekazDalejDTO
    {
        public int? ZdarzenieID { get; set; }
    }
}
