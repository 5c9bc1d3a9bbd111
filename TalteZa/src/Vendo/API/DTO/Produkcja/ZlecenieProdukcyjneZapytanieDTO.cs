/*
 * Production order query adding nothing to ZlecenieZapytanieDTO.
 */
namespace Vendo.API.DTO.Produkcja
{
    using System;
    using System.Collections.Generic;

    public class ZlecenieProdukcyjneZapytanieDTO : ZlecenieZapytanieDTO
    {

    }
}
