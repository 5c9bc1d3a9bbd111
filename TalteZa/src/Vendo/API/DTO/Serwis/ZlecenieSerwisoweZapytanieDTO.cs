/*
 * Service order query adding nothing to ZlecenieZapytanieDTO.
 */
namespace Vendo.API.DTO.Serwis
{
    using System;
    using System.Collections.Generic;

    public class ZlecenieSerwisoweZapytanieDTO : ZlecenieZapytanieDTO
    {

    }
}
