namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Price group record holding only an integer ID and a name.
    /// </summary>
    public class GrupaCenDTO
    {
        public int ID { get; set; }
        public string Nazwa { get; set; }
    }
}
