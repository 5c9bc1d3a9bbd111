namespace Vendo.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Mobile report definition tying a RaportDTO identity to its filters and its view layout.
    /// </summary>
    public class RaportMobilnyDefinicjaDTO
    {
        public RaportMobilnyDefinicjaFiltrDTO[] Filtry { get; set; }
        public RaportDTO Raport { get; set; }
        public RaportMobilnyDefinicjaWidokDTO Widok { get; set; }
    }
}
