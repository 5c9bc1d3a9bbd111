namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// File attached to an object: ID, name, file name, extension, description, type, a nullable
    /// parent ID and its content as a string.
    /// </summary>
    public class PlikObiektuDTO
    {
        public int ID { get; set; }
        public string Nazwa { get; set; }
        public string NazwaPliku { get; set; }
        public string Opis { get; set; }
        public int? RodzicID { get; set; }
        public string Rozszerzenie { get; set; }
        public PlikObiektuTyp Typ { get; set; }
        public string Zawartosc { get; set; }
    }
}
