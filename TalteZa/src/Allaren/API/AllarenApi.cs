/*
 * Static shortcuts to the controllers of the current API manager's user context. Every property
 * reads Manager anew, and Manager invokes ManagerProvider on each read, so nothing is cached: once
 * the provider starts returning another profile's manager, the next property read already targets
 * that profile. All controllers here come from AllarenUserContext, so their requests go through
 * UserContext rather than the public or secure context.
 */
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

        /// <summary>
        /// Throws InvalidOperationException both when ManagerProvider is unset and when it returns
        /// null; for example, reading AllarenApi.DB before the application assigns the provider
        /// fails here rather than with a NullReferenceException further down.
        /// </summary>
        public static AllarenApiManager Manager => ManagerProvider?.Invoke() ?? throw new InvalidOperationException("Brak zalogowanego profilu API");

        /// <summary>
        /// Each of these properties costs one provider call plus two property reads; holding the
        /// returned controller in a local keeps it bound to the manager that was current at that
        /// moment, even if the profile changes later.
        /// </summary>
        public static Controllers.DBController DB => Manager.AllarenUserContext.DB;
        public static Controllers.BazoweZleceniaController BazoweZlecenia => Manager.AllarenUserContext.BazoweZlecenia;
        public static Controllers.CRMAdresyEmailController CRMAdresyEmail => Manager.AllarenUserContext.CRMAdresyEmail;
        public static Controllers.CRMAkcjeController CRMAkcje => Manager.AllarenUserContext.CRMAkcje;
        public static Controllers.CRMAnkietyController CRMAnkiety => Manager.AllarenUserContext.CRMAnkiety;
        public static Controllers.CRMKlienciController CRMKlienci => Manager.AllarenUserContext.CRMKlienci;
        public static Controllers.CRMMailController CRMMail => Manager.AllarenUserContext.CRMMail;
        public static Controllers.CRMOsobyKlientaController CRMOsobyKlienta => Manager.AllarenUserContext.CRMOsobyKlienta;
        public static Controllers.CRMProcesyController CRMProcesy => Manager.AllarenUserContext.CRMProcesy;
        public static Controllers.CRMProjektyController CRMProjekty => Manager.AllarenUserContext.CRMProjekty;
        public static Controllers.CRMRodoController CRMRodo => Manager.AllarenUserContext.CRMRodo;
        public static Controllers.CRMSprawyController CRMSprawy => Manager.AllarenUserContext.CRMSprawy;
        public static Controllers.CRMTelefonyController CRMTelefony => Manager.AllarenUserContext.CRMTelefony;
        public static Controllers.CRMZdarzeniaController CRMZdarzenia => Manager.AllarenUserContext.CRMZdarzenia;
        public static Controllers.DokumentyDokumentyController DokumentyDokumenty => Manager.AllarenUserContext.DokumentyDokumenty;
        public static Controllers.InterfejsyRaportyController InterfejsyRaporty => Manager.AllarenUserContext.InterfejsyRaporty;
        public static Controllers.MagazynJednostkiController MagazynJednostki => Manager.AllarenUserContext.MagazynJednostki;
        public static Controllers.MagazynMagazynyController MagazynMagazyny => Manager.AllarenUserContext.MagazynMagazyny;
        public static Controllers.MagazynTowaryController MagazynTowary => Manager.AllarenUserContext.MagazynTowary;
        public static Controllers.MagazynWalutyController MagazynWaluty => Manager.AllarenUserContext.MagazynWaluty;
        public static Controllers.MediaMapyController MediaMapy => Manager.AllarenUserContext.MediaMapy;
        public static Controllers.MediaPlikiController MediaPliki => Manager.AllarenUserContext.MediaPliki;
        public static Controllers.MediaWydrukiController MediaWydruki => Manager.AllarenUserContext.MediaWydruki;
        public static Controllers.MediaZalacznikiController MediaZalaczniki => Manager.AllarenUserContext.MediaZalaczniki;
        public static Controllers.MediaZdjeciaController MediaZdjecia => Manager.AllarenUserContext.MediaZdjecia;
        public static Controllers.PlatnosciKasaBankController PlatnosciKasaBank => Manager.AllarenUserContext.PlatnosciKasaBank;
        public static Controllers.PlatnosciPlatnosciController PlatnosciPlatnosci => Manager.AllarenUserContext.PlatnosciPlatnosci;
        public static Controllers.PlatnosciRozrachunkiController PlatnosciRozrachunki => Manager.AllarenUserContext.PlatnosciRozrachunki;
        public static Controllers.PracownicyChatController PracownicyChat => Manager.AllarenUserContext.PracownicyChat;
        public static Controllers.PracownicyCzasozliczarkaController PracownicyCzasozliczarka => Manager.AllarenUserContext.PracownicyCzasozliczarka;
        public static Controllers.PracownicyPracownicyController PracownicyPracownicy => Manager.AllarenUserContext.PracownicyPracownicy;
        public static Controllers.ProdukcjaZlecenieController ProdukcjaZlecenie => Manager.AllarenUserContext.ProdukcjaZlecenie;
        public static Controllers.ProgramTalteZaController ProgramTalteZa => Manager.AllarenUserContext.ProgramTalteZa;
        public static Controllers.ProgramZasobyController ProgramZasoby => Manager.AllarenUserContext.ProgramZasoby;
        public static Controllers.SerwisZleceniaController SerwisZlecenia => Manager.AllarenUserContext.SerwisZlecenia;
        public static Controllers.StatusyStatusyController StatusyStatusy => Manager.AllarenUserContext.StatusyStatusy;
        /// <summary>
        /// With the default HttpPost, a call made through any of these controllers inside an
        /// AllarenApiTimeoutContext or AllarenApiCaller scope uses that scope's timeout, because
        /// the timeout is read per request, not per controller.
        /// </summary>
        public static Controllers.WyszukiwarkaController Wyszukiwarka => Manager.AllarenUserContext.Wyszukiwarka;
        public static Controllers.InterfejsyWidokiController InterfejsyWidoki => Manager.AllarenUserContext.InterfejsyWidoki;
        public static Controllers.ProdukcjaTechnologieController ProdukcjaTechnologie => Manager.AllarenUserContext.ProdukcjaTechnologie;
        /// <summary>
        /// Controllers reached this way share the manager's BaseAddress and the static HttpPost
        /// transport with every other controller; only the method path built from the controller
        /// type differs.
        /// </summary>
        public static Controllers.MediaBuforPlikowController MediaBuforPlikow => Manager.AllarenUserContext.MediaBuforPlikow;
    }
}
