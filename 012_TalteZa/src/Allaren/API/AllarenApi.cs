using System;

namespace Allaren.API
{
    /// <summary>
    /// Skrót do kontrolerów poziomu użytkownika bieżącego profilu.
    /// </summary>
    public static class AllarenApi
    {
        /// <summary>
        /// Menedżer API bieżącego profilu; aplikacja podstawia tu ProfileManager.Instance.Api.
        /// </summary>
        public static Func<AllarenApiManager> ManagerProvider { get; set; }

        public static AllarenApiManager Manager => ManagerProvider?.Invoke() ?? throw new InvalidOperationException("Brak zalogowanego profilu API");

        public static Controllers.CRMAdresyEmailController CRMAdresyEmail => Manager.AllarenUserContext.CRMAdresyEmail;
        public static Controllers.CRMKlienciController CRMKlienci => Manager.AllarenUserContext.CRMKlienci;
        public static Controllers.CRMOsobyKlientaController CRMOsobyKlienta => Manager.AllarenUserContext.CRMOsobyKlienta;
        public static Controllers.CRMRodoController CRMRodo => Manager.AllarenUserContext.CRMRodo;
        public static Controllers.CRMZdarzeniaController CRMZdarzenia => Manager.AllarenUserContext.CRMZdarzenia;
        public static Controllers.DokumentyDokumentyController DokumentyDokumenty => Manager.AllarenUserContext.DokumentyDokumenty;
        public static Controllers.InterfejsyRaportyController InterfejsyRaporty => Manager.AllarenUserContext.InterfejsyRaporty;
        public static Controllers.MagazynTowaryController MagazynTowary => Manager.AllarenUserContext.MagazynTowary;
        public static Controllers.MediaPlikiController MediaPliki => Manager.AllarenUserContext.MediaPliki;
        public static Controllers.MediaZdjeciaController MediaZdjecia => Manager.AllarenUserContext.MediaZdjecia;
        public static Controllers.PlatnosciRozrachunkiController PlatnosciRozrachunki => Manager.AllarenUserContext.PlatnosciRozrachunki;
        public static Controllers.ProgramTalteZaController ProgramTalteZa => Manager.AllarenUserContext.ProgramTalteZa;
        public static Controllers.ProdukcjaTechnologieController ProdukcjaTechnologie => Manager.AllarenUserContext.ProdukcjaTechnologie;
        public static Controllers.MediaBuforPlikowController MediaBuforPlikow => Manager.AllarenUserContext.MediaBuforPlikow;
    }
}
