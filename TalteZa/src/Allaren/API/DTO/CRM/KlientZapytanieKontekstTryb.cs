/*
 * Members are numbered implicitly, from DokumentNabywca as 0 to SprzedazMiejscaPrzeznaczenia as 4,
 * so reordering them changes each member's number.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public enum KlientZapytanieKontekstTryb
    {
        DokumentNabywca,
        DokumentOdbiorca,
        KontrahentMiejscaPrzeznaczenia,
        Odbiorcy,
        SprzedazMiejscaPrzeznaczenia
    }
}
