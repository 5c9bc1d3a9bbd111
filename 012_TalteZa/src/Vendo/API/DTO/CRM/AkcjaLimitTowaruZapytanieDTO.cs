namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AkcjaLimitTowaruZapytanieDTO : ListaZapytanieDTO
    {
        public int[] TowaryID { get; set; }
    }
}
