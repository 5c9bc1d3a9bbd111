/*
 * Sort fields for KKW operation queries; Numer, value 0, is the only one.
 */
namespace Vendo.API.DTO.Produkcja
{
    using System;
    using System.Collections.Generic;

    public enum KKWOperacjaZapytanieSortowanie
    {
        Numer
    }
}
