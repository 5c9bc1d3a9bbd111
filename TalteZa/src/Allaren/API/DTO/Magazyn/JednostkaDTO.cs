/*
 * Holds ID, Kod, Nazwa and a nullable Dokladnosc, so a record may carry no Dokladnosc value at
 * all.
 */
namespace Allaren.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    public class JednostkaDTO
    {
        public int? Dokladnosc { get; set; }
        public int ID { get; set; }
        public string Kod { get; set; }
        public string Nazwa { get; set; }
    }
}
