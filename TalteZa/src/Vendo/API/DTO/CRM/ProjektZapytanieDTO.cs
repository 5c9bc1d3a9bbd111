/*
 * Adds no members, so every filter comes from ZlecenieZapytanieDTO.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ProjektZapytanieDTO : ZlecenieZapytanieDTO
    {

    }
}
