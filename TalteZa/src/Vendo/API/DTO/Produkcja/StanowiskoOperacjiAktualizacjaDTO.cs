/*
 * Update of one operation-workstation link by ID, setting the operation and workstation IDs.
 */
namespace Vendo.API.DTO.Produkcja
{
    using System;
    using System.Collections.Generic;

    public class StanowiskoOperacjiAktualizacjaDTO
    {
        public int ID { get; set; }
        public int OperacjaTechnologicznaID { get; set; }
        public int StanowiskoID { get; set; }
    }
}
