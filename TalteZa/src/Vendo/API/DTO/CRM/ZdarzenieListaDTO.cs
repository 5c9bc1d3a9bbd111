namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Lista zdarzeń (CRMZdarzenia.Lista) z podsumowaniem liczby zdarzeń w stanach realizacji.
    /// </summary>
    public class ZdarzenieListaDTO : ListaRekordowDTO<ZdarzenieDTO>
    {
        public new ZdarzeniePodsumowanieDTO Podsumowanie { get; set; }
    }
}
