namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Warehouse list query adding nothing to the inherited list options.
    /// </summary>
    public class MagazynZapytanieDTO : ListaZapytanieDTO
    {

    }
}
