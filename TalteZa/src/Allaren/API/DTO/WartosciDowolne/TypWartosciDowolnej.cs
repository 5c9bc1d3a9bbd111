/*
 * Eleven members numbered 0 to 10 in declaration order, so inserting a member renumbers every
 * member after it.
 */
namespace Allaren.API.DTO.WartosciDowolne
{
    using System;
    using System.Collections.Generic;

    public enum TypWartosciDowolnej
    {
        Boolean,
        Code,
        Date,
        Decimal,
        Dictionary,
        Integer,
        People,
        Percent,
        Sizes,
        String,
        Text
    }
}
