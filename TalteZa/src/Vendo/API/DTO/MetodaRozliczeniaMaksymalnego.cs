/*
 * Settlement method with one member, NajdluzszaWaluta, value 0, the default of unset fields.
 */
namespace Vendo.API.DTO
{
    using System;
    using System.Collections.Generic;

    public enum MetodaRozliczeniaMaksymalnego
    {
        NajdluzszaWaluta
    }
}
