namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Text paired with a StanDanychTyp state; KomunikatDTO extends it.
    /// </summary>
    public class StanDanychDTO
    {
        public string Tekst { get; set; }
        public StanDanychTyp Typ { get; set; }
    }
}
