namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// View request carrying the address, the action, the active form element, the form data and
    /// context as key-value pairs, and the device model, system and type.
    /// </summary>
    public class WidokZapytanieDTO : ListaZapytanieDTO
    {
        public string Adres { get; set; }
        public string Akcja { get; set; }
        public string AktywnyElementFormularza { get; set; }
        public KluczWartoscDTO[] DaneFormularza { get; set; }
        public KluczWartoscDTO[] Kontekst { get; set; }
        public string UrzadzenieModel { get; set; }
        public string UrzadzenieSystem { get; set; }
        public UrzadzenieTyp UrzadzenieTyp { get; set; }
    }
}
