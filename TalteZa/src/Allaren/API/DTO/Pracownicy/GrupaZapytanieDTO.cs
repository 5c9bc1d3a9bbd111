/*
 * Adds nothing to ListaZapytanieDTO and differs from it only in runtime type.
 */
namespace Allaren.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class GrupaZapytanieDTO : ListaZapytanieDTO
    {

    }
}
