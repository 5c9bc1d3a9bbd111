/*
 * Wraps one non-nullable PozycjaID, so an omitted id reads as 0.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentPozycjaUsuniecieDTO
    {
        public int PozycjaID { get; set; }
    }
}
