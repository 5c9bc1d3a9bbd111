/*
 * New work entry: the linked record's type code and ID are required, the employee optional.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class PracaNowaDTO
    {
        public int ObiektPowiazanyDataType { get; set; }
        public int ObiektPowiazanyID { get; set; }
        public int? PracownikID { get; set; }
    }
}
