namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Raw records as rows of objects, plus the total record count.
    /// </summary>
    public class ListaDanychDaneDTO
    {
        public int LiczbaWszystkichRekordow { get; set; }
        public object[][] Rekordy { get; set; }
    }
}
