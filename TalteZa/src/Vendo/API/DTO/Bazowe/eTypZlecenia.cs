/*
 * Enum whose only member, Brak, has underlying value 0, so Brak is also the default.
 */
namespace Vendo.API.DTO.Bazowe
{
    using System;
    using System.Collections.Generic;

    public enum eTypZlecenia
    {
        Brak
    }
}
