/*
 * Plain data record of four string properties; even the ID-named ones, KierownikID and
 * RodzajProjektuID, are strings.
 */
namespace Vendo.API.DB.Common
{
    using System;
    using System.Collections.Generic;

    public class Zlecenie
    {
        public string KierownikID { get; set; }
        public string NazwaProjektu { get; set; }
        public string RodzajProjektuID { get; set; }
        public string Typ { get; set; }
    }
}
