/*
 * An enum with a single member, Podreczne, whose underlying value is zero.
 */
namespace Allaren.API.DTO
{
    using System;
    using System.Collections.Generic;

    public enum UrzadzenieTyp
    {
        Podreczne
    }
}
