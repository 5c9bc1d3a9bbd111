/*
 * Employee list query: active flag, cursor flag, and the names of fields to return.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class PracownikZapytanie2DTO : ListaZapytanieDTO
    {
        public bool Aktywny { get; set; }
        public bool Cursor { get; set; }
        public string[] ZwracanePola { get; set; }
    }
}
