namespace Vendo.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Identity document details: number, issuing authority and a nullable issue date.
    /// </summary>
    public class DokumentTozsamosciDTO
    {
        public DateTime? DataWydania { get; set; }
        public string Numer { get; set; }
        public string OrganWydajacy { get; set; }
    }
}
