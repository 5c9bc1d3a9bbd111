/*
 * Attachment whose Zawartosc is a string. The CzyZawartoscSkompresowana flag travels with it and
 * defaults to false.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class MailZalacznikDTO
    {
        public bool CzyZawartoscSkompresowana { get; set; }
        public string Nazwa { get; set; }
        public string Zawartosc { get; set; }
    }
}
