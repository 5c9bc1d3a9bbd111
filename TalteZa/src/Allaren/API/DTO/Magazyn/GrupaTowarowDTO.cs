/*
 * Holds ID, Kod and RodzicID, an int that, unlike ID, may be null.
 */
namespace Allaren.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    public class GrupaTowarowDTO
    {
        public int ID { get; set; }
        public string Kod { get; set; }
        public int? RodzicID { get; set; }
    }
}
