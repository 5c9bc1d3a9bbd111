/*
 * List query narrowing links by lists of operation, workstation and technology IDs, plus a
 * free-text filter.
 */
namespace Vendo.API.DTO.Produkcja
{
    using System;
    using System.Collections.Generic;

    public class StanowiskoOperacjiZapytanieDTO : ListaZapytanieDTO
    {
        public string FiltrUniwersalny { get; set; }
        public int[] OperacjaTechnologicznaID { get; set; }
        public int[] StanowiskoID { get; set; }
        public int[] TechnologiaID { get; set; }
    }
}
