/*
 * Any record reduced to its ID, code and name.
 */
namespace Vendo.API.DTO
{
    using System;
    using System.Collections.Generic;

    public class RekordZNazwaDTO
    {
        public int ID { get; set; }
        public string Kod { get; set; }
        public string Nazwa { get; set; }
    }
}
