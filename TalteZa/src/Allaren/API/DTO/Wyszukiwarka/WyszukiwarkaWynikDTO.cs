/*
 * Four settable strings, Grupa, Link, Opis and Tytul, each null until it is set; the class has no
 * logic.
 */
namespace Allaren.API.DTO.Wyszukiwarka
{
    using System;
    using System.Collections.Generic;

    public class WyszukiwarkaWynikDTO
    {
        public string Grupa { get; set; }
        public string Link { get; set; }
        public string Opis { get; set; }
        public string Tytul { get; set; }
    }
}
