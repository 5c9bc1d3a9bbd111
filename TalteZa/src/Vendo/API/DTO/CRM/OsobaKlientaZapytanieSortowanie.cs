/*
 * DomyslnyKlient is 0 and therefore the default sort key; Nazwisko is 1.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public enum OsobaKlientaZapytanieSortowanie
    {
        DomyslnyKlient,
        Nazwisko
    }
}
