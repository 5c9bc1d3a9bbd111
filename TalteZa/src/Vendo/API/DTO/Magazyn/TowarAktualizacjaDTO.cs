namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Product update: TowarBaseDTO fields plus ID, name, user field values, and int group and unit
    /// IDs beside the base's searched-record forms.
    /// </summary>
    public class TowarAktualizacjaDTO : TowarBaseDTO
    {
        public int Grupa1ID { get; set; }
        public int Grupa2ID { get; set; }
        public int ID { get; set; }
        public int JednostkaID { get; set; }
        public string Nazwa { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
    }
}
