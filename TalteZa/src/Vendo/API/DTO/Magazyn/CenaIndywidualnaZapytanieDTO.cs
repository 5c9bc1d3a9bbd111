namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Individual price query from a start date, with a sales flag and sync options.
    /// </summary>
    public class CenaIndywidualnaZapytanieDTO : ListaDostosowanaZapytanieDTO
    {
        public DateTime DataOd { get; set; }
        public bool DlaSprzedazy { get; set; }
    }
}
