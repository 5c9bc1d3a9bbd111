/*
 * ZdarzenieListaDTO declares this type as Podsumowanie with new, so the member is seen only
 * through a ZdarzenieListaDTO reference.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzeniePodsumowanieDTO
    {
        public int LiczbaAnulowanych { get; set; }
        public int LiczbaWRealizacji { get; set; }
        public int LiczbaWykonanych { get; set; }
    }
}
