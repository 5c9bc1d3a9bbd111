namespace Vendo.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Debt report result: the documents as Dokument2DTO summaries, plus the total debt and overdue
    /// amounts.
    /// </summary>
    public class RaportZadluzeniaDTO
    {
        public Dokument2DTO[] Dokumenty { get; set; }
        public decimal Przeterminowane { get; set; }
        public decimal Zadluzenie { get; set; }
    }
}
