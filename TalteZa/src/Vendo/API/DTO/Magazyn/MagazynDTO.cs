namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Warehouse record with ID, code, name and description, plus default and available flags.
    /// </summary>
    public class MagazynDTO
    {
        public bool Domyslny { get; set; }
        public bool Dostepny { get; set; }
        public int ID { get; set; }
        public string Kod { get; set; }
        public string Nazwa { get; set; }
        public string Opis { get; set; }
    }
}
