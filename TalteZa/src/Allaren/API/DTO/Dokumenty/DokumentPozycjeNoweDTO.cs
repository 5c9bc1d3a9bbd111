/*
 * Batches DokumentPozycjaNowaDTO items under a DokumentID that may be null.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentPozycjeNoweDTO
    {
        public int? DokumentID { get; set; }
        public DokumentPozycjaNowaDTO[] Pozycje { get; set; }
    }
}
