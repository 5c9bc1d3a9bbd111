namespace Vendo.API.DTO.Produkcja
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Pozycja materiałówki karty KKW; mapowana na PICMaterialMove przez VendoEntityMapManager (pola według mapy encji).
    /// </summary>
    public class MaterialowkaKKWDTO
    {
    }
}
