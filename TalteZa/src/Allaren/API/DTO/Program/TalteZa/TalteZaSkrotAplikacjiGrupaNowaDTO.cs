/*
 * Like TalteZaSkrotAplikacjiGrupaDTO without ID: only Nazwa and PracownikID.
 */
namespace Allaren.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaSkrotAplikacjiGrupaNowaDTO
    {
        public string Nazwa { get; set; }
        public int PracownikID { get; set; }
    }
}
