/*
 * Extends the secure context with a worker token. Every request it fills gets the API credentials
 * plus the cached token, and RefreshToken fetches that token on demand by sending the profile's
 * user login and password to the token endpoint. The constructor also creates one controller per
 * API area, each given this context. Calls through CallCore recover once from a rejected token: an
 * HTTP 401 triggers a refresh and a single retry of the same request, but only when a user
 * password is stored. All of these paths share the one token field.
 */
using System.Net;
using System.Threading;
using Allaren.Api;
using Vendo.API.DTO;

namespace Allaren.API
{
    /// <summary>
    /// Poziom użytkownika API: poświadczenia API i token pracownika, który RefreshToken pobiera za jego login i hasło.
    /// </summary>
    public class UserContext : SecureContext
    {
        /// <summary>
        /// Null until the first refresh. RefreshToken overwrites it, and sets it to null when Send
        /// returns no result, so the next filled request refreshes again.
        /// </summary>
        private string m_token;

        /// <summary>
        /// Goes through SecureContext's protected constructor with kind User, so the DB controller
        /// is created there as well as every controller below; each of them receives this context.
        /// </summary>
        public UserContext(AllarenApiManager manager) : base(manager, "User")
        {
            BazoweZlecenia = new Controllers.BazoweZleceniaController(this);
            CRMAdresyEmail = new Controllers.CRMAdresyEmailController(this);
            CRMAkcje = new Controllers.CRMAkcjeController(this);
            CRMAnkiety = new Controllers.CRMAnkietyController(this);
            CRMKlienci = new Controllers.CRMKlienciController(this);
            CRMMail = new Controllers.CRMMailController(this);
            CRMOsobyKlienta = new Controllers.CRMOsobyKlientaController(this);
            CRMProcesy = new Controllers.CRMProcesyController(this);
            CRMProjekty = new Controllers.CRMProjektyController(this);
            CRMRodo = new Controllers.CRMRodoController(this);
            CRMSprawy = new Controllers.CRMSprawyController(this);
            CRMTelefony = new Controllers.CRMTelefonyController(this);
            CRMZdarzenia = new Controllers.CRMZdarzeniaController(this);
            DokumentyDokumenty = new Controllers.DokumentyDokumentyController(this);
            InterfejsyRaporty = new Controllers.InterfejsyRaportyController(this);
            MagazynJednostki = new Controllers.MagazynJednostkiController(this);
            MagazynMagazyny = new Controllers.MagazynMagazynyController(this);
            MagazynTowary = new Controllers.MagazynTowaryController(this);
            MagazynWaluty = new Controllers.MagazynWalutyController(this);
            MediaMapy = new Controllers.MediaMapyController(this);
            MediaPliki = new Controllers.MediaPlikiController(this);
            MediaWydruki = new Controllers.MediaWydrukiController(this);
            MediaZalaczniki = new Controllers.MediaZalacznikiController(this);
            MediaZdjecia = new Controllers.MediaZdjeciaController(this);
            PlatnosciKasaBank = new Controllers.PlatnosciKasaBankController(this);
            PlatnosciPlatnosci = new Controllers.PlatnosciPlatnosciController(this);
            PlatnosciRozrachunki = new Controllers.PlatnosciRozrachunkiController(this);
            PracownicyChat = new Controllers.PracownicyChatController(this);
            PracownicyCzasozliczarka = new Controllers.PracownicyCzasozliczarkaController(this);
            PracownicyPracownicy = new Controllers.PracownicyPracownicyController(this);
            PomocniczeUdostepnioneLinki = new Controllers.PomocniczeUdostepnioneLinkiController(this);
            ProdukcjaZlecenie = new Controllers.ProdukcjaZlecenieController(this);
            ProgramTalteZa = new Controllers.ProgramTalteZaController(this);
            ProgramZasoby = new Controllers.ProgramZasobyController(this);
            SerwisZlecenia = new Controllers.SerwisZleceniaController(this);
            StatusyStatusy = new Controllers.StatusyStatusyController(this);
            Wyszukiwarka = new Controllers.WyszukiwarkaController(this);
            InterfejsyWidoki = new Controllers.InterfejsyWidokiController(this);
            ProdukcjaTechnologie = new Controllers.ProdukcjaTechnologieController(this);
            MediaBuforPlikow = new Controllers.MediaBuforPlikowController(this);
        }

        /// <summary>
        /// Get-only and assigned once in the constructor, so each controller instance stays tied to
        /// this context for its whole life.
        /// </summary>
        public Controllers.BazoweZleceniaController BazoweZlecenia { get; }
        public Controllers.CRMAdresyEmailController CRMAdresyEmail { get; }
        public Controllers.CRMAkcjeController CRMAkcje { get; }
        public Controllers.CRMAnkietyController CRMAnkiety { get; }
        public Controllers.CRMKlienciController CRMKlienci { get; }
        public Controllers.CRMMailController CRMMail { get; }
        public Controllers.CRMOsobyKlientaController CRMOsobyKlienta { get; }
        public Controllers.CRMProcesyController CRMProcesy { get; }
        public Controllers.CRMProjektyController CRMProjekty { get; }
        public Controllers.CRMRodoController CRMRodo { get; }
        public Controllers.CRMSprawyController CRMSprawy { get; }
        public Controllers.CRMTelefonyController CRMTelefony { get; }
        public Controllers.CRMZdarzeniaController CRMZdarzenia { get; }
        public Controllers.DokumentyDokumentyController DokumentyDokumenty { get; }
        public Controllers.InterfejsyRaportyController InterfejsyRaporty { get; }
        public Controllers.MagazynJednostkiController MagazynJednostki { get; }
        public Controllers.MagazynMagazynyController MagazynMagazyny { get; }
        public Controllers.MagazynTowaryController MagazynTowary { get; }
        public Controllers.MagazynWalutyController MagazynWaluty { get; }
        public Controllers.MediaMapyController MediaMapy { get; }
        public Controllers.MediaPlikiController MediaPliki { get; }
        public Controllers.MediaWydrukiController MediaWydruki { get; }
        public Controllers.MediaZalacznikiController MediaZalaczniki { get; }
        public Controllers.MediaZdjeciaController MediaZdjecia { get; }
        public Controllers.PlatnosciKasaBankController PlatnosciKasaBank { get; }
        public Controllers.PlatnosciPlatnosciController PlatnosciPlatnosci { get; }
        public Controllers.PlatnosciRozrachunkiController PlatnosciRozrachunki { get; }
        public Controllers.PracownicyChatController PracownicyChat { get; }
        public Controllers.PracownicyCzasozliczarkaController PracownicyCzasozliczarka { get; }
        public Controllers.PracownicyPracownicyController PracownicyPracownicy { get; }
        public Controllers.PomocniczeUdostepnioneLinkiController PomocniczeUdostepnioneLinki { get; }
        public Controllers.ProdukcjaZlecenieController ProdukcjaZlecenie { get; }
        public Controllers.ProgramTalteZaController ProgramTalteZa { get; }
        public Controllers.ProgramZasobyController ProgramZasoby { get; }
        public Controllers.SerwisZleceniaController SerwisZlecenia { get; }
        public Controllers.StatusyStatusyController StatusyStatusy { get; }
        public Controllers.WyszukiwarkaController Wyszukiwarka { get; }
        public Controllers.InterfejsyWidokiController InterfejsyWidoki { get; }
        public Controllers.ProdukcjaTechnologieController ProdukcjaTechnologie { get; }
        public Controllers.MediaBuforPlikowController MediaBuforPlikow { get; }

        /// <summary>
        /// Loguje pracownika (login i hasło z profilu) i zapamiętuje nowy token.
        /// </summary>
        public string RefreshToken(CancellationToken? cancellationToken = null)
        {
            // Builds the request by hand instead of calling this class's FillCredentials. That
            // method's null-token check would call RefreshToken again and recurse without end.
            var request = new ApiRequest { Kontekst = Kind };
            // Here base is SecureContext, which fills only the API key, login and password and no
            // token.
            base.FillCredentials(request);
            // Only this request carries the user login and password; requests filled by the
            // override below carry the token instead.
            request.UserLogin = Manager.Credentials.UserLogin;
            request.UserPassword = Manager.Credentials.UserPassword;
            // The token is cached and returned; a null result from Send leaves m_token null. The
            // optional cancellation token is passed to Send.
            m_token = Send<TokenDTO>("/Autoryzacja/RefreshToken", request, cancellationToken)?.Token;
            return m_token;
        }

        protected override void FillCredentials(ApiRequest request)
        {
            base.FillCredentials(request);
            // The fetch is lazy: the first request filled on a fresh context costs one extra call
            // to the token endpoint. That call gets no cancellation token, because none reaches
            // this method.
            if (m_token == null)
                RefreshToken();
            // Runs after any refresh, so the request gets either the token just fetched or the
            // cached one.
            request.Token = m_token;
        }

        /// <summary>
        /// Any exception other than an ApiException with HTTP 401 passes straight to the caller. A
        /// 401 does too when no user password is stored.
        /// </summary>
        internal override T CallCore<T>(string url, ApiRequest request, CancellationToken? cancellationToken)
        {
            try
            {
                return base.CallCore<T>(url, request, cancellationToken);
            }
            catch (ApiException ex) when (ex.HttpErrorCode == (int)HttpStatusCode.Unauthorized && Manager.Credentials.UserPassword != null)
            {
                // Retries once with a new token. For example, a first call answered with 401 leads
                // to one refresh; the same request object gets the new token and the call is
                // repeated. The second call is outside the try, so a second 401 reaches the caller
                // instead of looping. A null password skips this path, but an empty one does not.
                request.Token = RefreshToken(cancellationToken);
                return base.CallCore<T>(url, request, cancellationToken);
            }
        }
    }
}
