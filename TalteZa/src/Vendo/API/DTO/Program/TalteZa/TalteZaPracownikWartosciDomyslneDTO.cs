/*
 * Defaults for an employee: optional agent, bank, cash and other IDs, required warehouse and
 * branch IDs, a maximum discount as a decimal, and a series.
 */
namespace Vendo.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaPracownikWartosciDomyslneDTO
    {
        public int? AgentID { get; set; }
        public int? BankID { get; set; }
        public int? InneID { get; set; }
        public int? KasaID { get; set; }
        public int MagazynID { get; set; }
        public decimal MaksymalnyRabat { get; set; }
        public int OddzialID { get; set; }
        public string Seria { get; set; }
    }
}
