/*
 * Client for the CRMAnkiety endpoints: every method posts its DTO through ApiController.Call to
 * this controller's path plus the method name, in the context set in the constructor. Each
 * endpoint appears twice; by C# overload rules passing exactly dto and requestId selects the
 * overload without a token, while passing only dto or a token selects the other.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class CRMAnkietyController : ApiController
    {
        public CRMAnkietyController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// This update returns the updated AnkietaDTO parsed from the reply, unlike the void
        /// updates of other controllers; Dodaj below returns the same type.
        /// </summary>
        public AnkietaDTO Aktualizuj(AnkietaAktualizacjaZapytanieDTO dto, string requestId)
        {
            return Call<AnkietaDTO>("Aktualizuj", dto, requestId, null);
        }

        public AnkietaDTO Aktualizuj(AnkietaAktualizacjaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<AnkietaDTO>("Aktualizuj", dto, requestId, cancellationToken);
        }

        public AnkietaDTO Ankieta(AnkietaZapytanieDTO dto, string requestId)
        {
            return Call<AnkietaDTO>("Ankieta", dto, requestId, null);
        }

        public AnkietaDTO Ankieta(AnkietaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<AnkietaDTO>("Ankieta", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Returns a plain array rather than a list wrapper, or null when the transport gives no
        /// result.
        /// </summary>
        public AnkietaDanePodstawoweDTO[] AnkietyDanePodstawowe(AnkietaDanePodstawoweZapytanieDTO dto, string requestId)
        {
            return Call<AnkietaDanePodstawoweDTO[]>("AnkietyDanePodstawowe", dto, requestId, null);
        }

        public AnkietaDanePodstawoweDTO[] AnkietyDanePodstawowe(AnkietaDanePodstawoweZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<AnkietaDanePodstawoweDTO[]>("AnkietyDanePodstawowe", dto, requestId, cancellationToken);
        }

        public AnkietaDTO Dodaj(AnkietaNowaZapytanieDTO dto, string requestId)
        {
            return Call<AnkietaDTO>("Dodaj", dto, requestId, null);
        }

        public AnkietaDTO Dodaj(AnkietaNowaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<AnkietaDTO>("Dodaj", dto, requestId, cancellationToken);
        }

        public ListaRekordowDTO<AnkietaSzablonDTO> SzablonyLista(AnkietaSzablonZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<AnkietaSzablonDTO>>("SzablonyLista", dto, requestId, null);
        }

        public ListaRekordowDTO<AnkietaSzablonDTO> SzablonyLista(AnkietaSzablonZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<AnkietaSzablonDTO>>("SzablonyLista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Uses Call&lt;object&gt;, so a successful reply body is ignored and only an exception
        /// reports failure.
        /// </summary>
        public void Usun(AnkietaUsunZapytanieDTO dto, string requestId)
        {
            Call<object>("Usun", dto, requestId, null);
        }

        public void Usun(AnkietaUsunZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Usun", dto, requestId, cancellationToken);
        }
    }
}
