/*
 * Kinds of entry: Kasa is 0, ZawieszoneRozliczenie is 1.
 */
namespace Vendo.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public enum eTypBankKasa
    {
        Kasa,
        ZawieszoneRozliczenie
    }
}
