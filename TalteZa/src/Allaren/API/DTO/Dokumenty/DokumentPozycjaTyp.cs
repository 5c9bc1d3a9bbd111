/*
 * Numbered from 1: Grupa is 1, KosztyDodatkowe 2, Nazwa 3 and Serie 4, while 0, the default, is
 * unnamed.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public enum DokumentPozycjaTyp
    {
        Grupa = 1,
        KosztyDodatkowe,
        Nazwa,
        Serie
    }
}
