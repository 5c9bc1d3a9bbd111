/*
 * One stored position: its ID, an optional time (Data), and latitude (Szerokosc) and longitude
 * (Dlugosc) as doubles.
 */
namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public class PolozenieDTO
    {
        public DateTime? Data { get; set; }
        public double Dlugosc { get; set; }
        public int ID { get; set; }
        public double Szerokosc { get; set; }
    }
}
