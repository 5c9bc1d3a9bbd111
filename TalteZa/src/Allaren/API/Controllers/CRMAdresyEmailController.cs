/*
 * Client for the CRMAdresyEmail endpoints: each public method hands its DTO, request id and
 * optional token to ApiController.Call, which builds the path from this controller type plus the
 * method name and sends it through the context given to the constructor. The two overloads of an
 * endpoint share one path; passing exactly dto and requestId picks the token-less one.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class CRMAdresyEmailController : ApiController
    {
        public CRMAdresyEmailController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Void endpoints use Call&lt;object&gt;: on a 2xx reply the body is not parsed and the
        /// null result is dropped, so failure shows only as an exception, such as ApiException for
        /// a non-2xx status.
        /// </summary>
        public void Aktualizuj(AdresEmailAktualizacjaDTO dto, string requestId)
        {
            Call<object>("Aktualizuj", dto, requestId, null);
        }

        public void Aktualizuj(AdresEmailAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Aktualizuj", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// The reply body is deserialized into UtworzonyRekordDTO; when the transport yields null
        /// the method returns null.
        /// </summary>
        public UtworzonyRekordDTO Dodaj(AdresEmailPowiazanyNowyDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, null);
        }

        public UtworzonyRekordDTO Dodaj(AdresEmailPowiazanyNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, cancellationToken);
        }

        public ListaRekordowDTO<AdresEmailDTO> Lista(AdresEmailZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<AdresEmailDTO>>("Lista", dto, requestId, null);
        }

        public ListaRekordowDTO<AdresEmailDTO> Lista(AdresEmailZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<AdresEmailDTO>>("Lista", dto, requestId, cancellationToken);
        }

        public void Usun(AdresEmailUsuniecieDTO dto, string requestId)
        {
            Call<object>("Usun", dto, requestId, null);
        }

        public void Usun(AdresEmailUsuniecieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Usun", dto, requestId, cancellationToken);
        }
    }
}
