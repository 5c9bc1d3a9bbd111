/*
 * Phone number tied to the record named by ObiektPowiazanyDataTyp and ObiektPowiazanyID, with
 * nullable kind and consent flags. NumerZnormalizowany appears in this phone type only.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class TelefonDTO
    {
        public bool? Fax { get; set; }
        public int ID { get; set; }
        public bool? Komorkowy { get; set; }
        public bool? Nieoficjalny { get; set; }
        public string Numer { get; set; }
        public string NumerWewnetrzny { get; set; }
        public string NumerZnormalizowany { get; set; }
        public TypDanychRekordu ObiektPowiazanyDataTyp { get; set; }
        public int ObiektPowiazanyID { get; set; }
        public bool? Sms { get; set; }
        public bool? Stacjonarny { get; set; }
        public string Uwagi { get; set; }
        public bool? ZgodaNaInformacjeHandlowe { get; set; }
        public bool? ZgodaNaKomunikatyNewslettery { get; set; }
    }
}
