namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Shared product fields for TowarNowyDTO and TowarAktualizacjaDTO: codes, EAN, supplier name,
    /// description, PKWiU, kind and free-form values, with groups, unit and Nadindeks given as
    /// SzukanyRekordDTO references.
    /// </summary>
    public class TowarBaseDTO
    {
        public string EAN { get; set; }
        public SzukanyRekordDTO Grupa1 { get; set; }
        public SzukanyRekordDTO Grupa2 { get; set; }
        public SzukanyRekordDTO Jednostka { get; set; }
        public string Kod { get; set; }
        public string KodUDostawcy { get; set; }
        public SzukanyRekordDTO Nadindeks { get; set; }
        public string NazwaUDostawcy { get; set; }
        public string Opis { get; set; }
        public string PKWiU { get; set; }
        public TowarRodzaj Rodzaj1 { get; set; }
        public UstawianaWartoscDowolnaDTO[] WartosciDowolne { get; set; }
    }
}
