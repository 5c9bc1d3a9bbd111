namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Lista dokumentów (DokumentyDokumenty.Lista) z podsumowaniem wartości.
    /// </summary>
    public class DokumentListaDTO : ListaRekordowDTO<DokumentDTO>
    {
        public new DokumentPodsumowanieDTO Podsumowanie { get; set; }
    }
}
