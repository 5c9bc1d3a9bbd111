/*
 * Address as read back. Kraj is a SzukanyRekordDTO and Region a RekordZNazwaDTO, whereas
 * AdresNowyDTO uses SzukanyRekordDTO for both. This type also carries Adres and Miasto, which
 * AdresNowyDTO lacks.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AdresDTO
    {
        public string Adres { get; set; }
        public string KodPocztowy { get; set; }
        public SzukanyRekordDTO Kraj { get; set; }
        public string Miasto { get; set; }
        public string Miejscowosc { get; set; }
        public string NrDomu { get; set; }
        public string NrLokalu { get; set; }
        public RekordZNazwaDTO Region { get; set; }
        public string Ulica { get; set; }
    }
}
