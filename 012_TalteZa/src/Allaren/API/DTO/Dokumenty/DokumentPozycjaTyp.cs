namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public enum DokumentPozycjaTyp
    {
        Grupa,
        KosztyDodatkowe,
        Nazwa,
        Serie
    }
}
