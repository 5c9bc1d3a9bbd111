/*
 * Employee with full name, optional department and the default values in WartosciDomyslne.
 */
namespace Vendo.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaPracownikDTO
    {
        public int? DzialID { get; set; }
        public int ID { get; set; }
        public string ImieNazwisko { get; set; }
        public TalteZaPracownikWartosciDomyslneDTO WartosciDomyslne { get; set; }
    }
}
