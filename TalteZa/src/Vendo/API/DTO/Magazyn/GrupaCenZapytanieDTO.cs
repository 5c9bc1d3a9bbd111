namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Price group list query with an active flag, false by default.
    /// </summary>
    public class GrupaCenZapytanieDTO : ListaZapytanieDTO
    {
        public bool Aktywna { get; set; }
    }
}
