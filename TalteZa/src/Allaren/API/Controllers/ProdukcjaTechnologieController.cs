/*
 * Exposes four actions on StanowiskoOperacji data, each as a pair of overloads. Each overload
 * hands an action name string, the request DTO, a request id and an optional cancellation token to
 * the inherited Call<T>. The class keeps no state of its own; the ApiContext goes straight to the
 * base constructor. Beyond choosing the action name and the result type, every method leaves all
 * behaviour to Call.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class ProdukcjaTechnologieController : ApiController
    {
        public ProdukcjaTechnologieController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// When a caller passes both dto and requestId, C# binds to this overload rather than the
        /// next one, because it prefers the candidate that needs no default arguments, and the
        /// token passed on is then null. Passing only dto, or naming cancellationToken, selects the
        /// overload below.
        /// </summary>
        public ListaDTO<StanowiskoOperacjiDTO> StanowiskaLista(StanowiskoOperacjiZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<StanowiskoOperacjiDTO>>("StanowiskaLista", dto, requestId, null);
        }

        public ListaDTO<StanowiskoOperacjiDTO> StanowiskaLista(StanowiskoOperacjiZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<StanowiskoOperacjiDTO>>("StanowiskaLista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Call&lt;object&gt; is used only to reach the action and its result is dropped, so
        /// callers of this void method get no reply data.
        /// </summary>
        public void AktualizujStanowisko(StanowiskoOperacjiAktualizacjaDTO dto, string requestId)
        {
            Call<object>("AktualizujStanowisko", dto, requestId, null);
        }

        public void AktualizujStanowisko(StanowiskoOperacjiAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("AktualizujStanowisko", dto, requestId, cancellationToken);
        }

        public UtworzonyRekordDTO DodajStanowiskoDoOperacji(StanowiskoOperacjiNoweDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("DodajStanowiskoDoOperacji", dto, requestId, null);
        }

        public UtworzonyRekordDTO DodajStanowiskoDoOperacji(StanowiskoOperacjiNoweDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("DodajStanowiskoDoOperacji", dto, requestId, cancellationToken);
        }

        public void UsunStanowisko(StanowiskoOperacjiAktualizacjaDTO dto, string requestId)
        {
            Call<object>("UsunStanowisko", dto, requestId, null);
        }

        public void UsunStanowisko(StanowiskoOperacjiAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("UsunStanowisko", dto, requestId, cancellationToken);
        }
    }
}
