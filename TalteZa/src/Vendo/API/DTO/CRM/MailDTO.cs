/*
 * Message record with one Od address, an array of Do addresses, Temat, TrescHtml and a
 * MailZalacznikDTO array.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class MailDTO
    {
        public MailAdresDTO[] Do { get; set; }
        public int ID { get; set; }
        public MailAdresDTO Od { get; set; }
        public string Temat { get; set; }
        public string TrescHtml { get; set; }
        public MailZalacznikDTO[] Zalaczniki { get; set; }
    }
}
