namespace Vendo.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Date kind for document queries; Standard, the only member, is 0 and the default.
    /// </summary>
    public enum DokumentZapytanieDataTyp
    {
        Standard
    }
}
