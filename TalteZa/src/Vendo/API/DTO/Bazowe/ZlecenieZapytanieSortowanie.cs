/*
 * Sort keys for ZlecenieZapytanieSortowanieDTO.Pole. DataUtworzenia is the only member and has
 * value 0.
 */
namespace Vendo.API.DTO.Bazowe
{
    using System;
    using System.Collections.Generic;

    public enum ZlecenieZapytanieSortowanie
    {
        DataUtworzenia
    }
}
