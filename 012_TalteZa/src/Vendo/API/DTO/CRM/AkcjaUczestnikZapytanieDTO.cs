namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AkcjaUczestnikZapytanieDTO : ListaZapytanieDTO
    {
        public int[] KlienciID { get; set; }
    }
}
