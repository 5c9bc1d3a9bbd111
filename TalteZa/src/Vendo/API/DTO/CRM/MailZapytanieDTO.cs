/*
 * List query that adds a MaileID array filter.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class MailZapytanieDTO : ListaZapytanieDTO
    {
        public int[] MaileID { get; set; }
    }
}
