namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Table data: column definitions, rows of string values, a header visibility flag, and the IDs
    /// of the key column and the name column.
    /// </summary>
    public class ListaDanychDTO
    {
        public ListaDanychWierszDTO[] Dane { get; set; }
        public string KluczKolumnaID { get; set; }
        public ListaDanychKolumnaDTO[] Kolumny { get; set; }
        public bool NaglowekWidoczny { get; set; }
        public string NazwaKolumnaID { get; set; }
    }
}
