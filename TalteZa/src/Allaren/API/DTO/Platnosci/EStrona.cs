/*
 * The only member, Wplyw, is 1, so an unset EStrona is 0 and names nothing.
 */
namespace Allaren.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public enum EStrona
    {
        Wplyw = 1
    }
}
