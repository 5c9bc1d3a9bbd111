/*
 * Data record with a CzyKolekcja flag, TypNazwa text and a decimal WartoscZrodlo.
 */
namespace Vendo.API.DTO
{
    using System;
    using System.Collections.Generic;

    public class ArgumentTypDTO
    {
        public bool CzyKolekcja { get; set; }
        public string TypNazwa { get; set; }
        public decimal WartoscZrodlo { get; set; }
    }
}
