namespace Vendo.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Report list query; Typ is nullable and stays null unless set.
    /// </summary>
    public class RaportZapytanieDTO : ListaZapytanieDTO
    {
        public RaportTyp? Typ { get; set; }
    }
}
