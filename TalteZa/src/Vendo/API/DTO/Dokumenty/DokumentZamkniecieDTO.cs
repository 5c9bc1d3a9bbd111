namespace Vendo.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Request to close the document with this ID, with new document files to attach.
    /// </summary>
    public class DokumentZamkniecieDTO
    {
        public int ID { get; set; }
        public Vendo.API.DTO.Media.PlikObiektuNowyDTO_v2[] PlikiDokumentuNowe { get; set; }
    }
}
