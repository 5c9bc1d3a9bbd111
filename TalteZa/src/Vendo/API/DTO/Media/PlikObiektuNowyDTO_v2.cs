namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// New file for an object named by ID and data type, with name, extension, description, type,
    /// meaning and content as a string; DokumentZamkniecieDTO carries these.
    /// </summary>
    public class PlikObiektuNowyDTO_v2
    {
        public string Nazwa { get; set; }
        public int ObiektID { get; set; }
        public TypDanychRekordu ObiektTypDanych { get; set; }
        public string Opis { get; set; }
        public string Rozszerzenie { get; set; }
        public PlikObiektuTyp Typ { get; set; }
        public string Zawartosc { get; set; }
        public ZnaczeniePlikow Znaczenie { get; set; }
    }
}
