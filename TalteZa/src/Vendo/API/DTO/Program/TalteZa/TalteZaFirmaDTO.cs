/*
 * Company record: ID, name, icon string and the ID of its default price group.
 */
namespace Vendo.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaFirmaDTO
    {
        public int DomyslnaGrupaCen { get; set; }
        public int ID { get; set; }
        public string Ikona { get; set; }
        public string Nazwa { get; set; }
    }
}
