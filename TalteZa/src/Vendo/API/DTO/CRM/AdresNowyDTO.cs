/*
 * Address inside KlientNowyDTO.Adres. Kraj and Region are both SzukanyRekordDTO lookups, and
 * unlike AdresDTO there are no Adres or Miasto fields.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AdresNowyDTO
    {
        public string KodPocztowy { get; set; }
        public SzukanyRekordDTO Kraj { get; set; }
        public string Miejscowosc { get; set; }
        public string NrDomu { get; set; }
        public string NrLokalu { get; set; }
        public SzukanyRekordDTO Region { get; set; }
        public string Ulica { get; set; }
    }
}
