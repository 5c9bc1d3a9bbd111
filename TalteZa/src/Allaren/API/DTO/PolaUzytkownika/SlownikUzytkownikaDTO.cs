/*
 * Holds an ID, a Nazwa and its SlownikUzytkownikaElementDTO entries, which are null when unset.
 */
namespace Allaren.API.DTO.PolaUzytkownika
{
    using System;
    using System.Collections.Generic;

    public class SlownikUzytkownikaDTO
    {
        public SlownikUzytkownikaElementDTO[] Elementy { get; set; }
        public int ID { get; set; }
        public string Nazwa { get; set; }
    }
}
