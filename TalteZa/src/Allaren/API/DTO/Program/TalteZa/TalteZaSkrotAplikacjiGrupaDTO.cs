/*
 * Holds ID, Nazwa and PracownikID, and the Edycja variant has exactly the same fields.
 */
namespace Allaren.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaSkrotAplikacjiGrupaDTO
    {
        public int ID { get; set; }
        public string Nazwa { get; set; }
        public int PracownikID { get; set; }
    }
}
