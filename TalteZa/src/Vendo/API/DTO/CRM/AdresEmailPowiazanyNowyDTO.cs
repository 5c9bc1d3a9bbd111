/*
 * Has the same fields as AdresEmailDTO except ID, for an address bound to the record named by
 * ObiektPowiazanyDataTyp and ObiektPowiazanyID.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AdresEmailPowiazanyNowyDTO
    {
        public string Adres { get; set; }
        public TypDanychRekordu ObiektPowiazanyDataTyp { get; set; }
        public int ObiektPowiazanyID { get; set; }
        public string Uwagi { get; set; }
        public bool? ZgodaNaInformacjeHandlowe { get; set; }
        public bool? ZgodaNaKomunikatyINewslettery { get; set; }
    }
}
