/*
 * Email string plus Nazwa. MailDTO uses this type for Od and for each Do entry.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class MailAdresDTO
    {
        public string Email { get; set; }
        public string Nazwa { get; set; }
    }
}
