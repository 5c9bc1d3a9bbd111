namespace Vendo.API.DTO
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// String key-value pair used for arguments, context and form data.
    /// </summary>
    public class KluczWartoscDTO
    {
        public string Klucz { get; set; }
        public string Wartosc { get; set; }
    }
}
