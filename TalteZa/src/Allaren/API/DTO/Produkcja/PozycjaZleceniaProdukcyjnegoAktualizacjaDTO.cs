/*
 * Adds no members to PozycjaZleceniaDTO and differs from it only in runtime type.
 */
namespace Allaren.API.DTO.Produkcja
{
    using System;
    using System.Collections.Generic;

    public class PozycjaZleceniaProdukcyjnegoAktualizacjaDTO : PozycjaZleceniaDTO
    {

    }
}
