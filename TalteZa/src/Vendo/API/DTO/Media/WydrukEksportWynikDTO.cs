/*
 * Result of a printout export, carried as a single string in Zawartosc.
 */
namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public class WydrukEksportWynikDTO
    {
        public string Zawartosc { get; set; }
    }
}
