namespace Vendo.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentZamkniecieDTO
    {
        public int ID { get; set; }
        public string PlikiDokumentuNowe { get; set; }
    }
}
