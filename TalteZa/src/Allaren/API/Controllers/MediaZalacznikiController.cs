/*
 * Wraps the attachment operations: adding an object or a file, listing attachments, deleting one
 * and reading its content. Each method sends its operation name and argument to the inherited
 * Call<T>.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class MediaZalacznikiController : ApiController
    {
        public MediaZalacznikiController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Adding an object and adding a file, below, use different DTO types but both return
        /// UtworzonyRekordDTO.
        /// </summary>
        public UtworzonyRekordDTO DodajObiekt(ZalacznikObiektNowyDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("DodajObiekt", dto, requestId, null);
        }

        public UtworzonyRekordDTO DodajObiekt(ZalacznikObiektNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("DodajObiekt", dto, requestId, cancellationToken);
        }

        public UtworzonyRekordDTO DodajPlik(ZalacznikPlikNowyDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("DodajPlik", dto, requestId, null);
        }

        public UtworzonyRekordDTO DodajPlik(ZalacznikPlikNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("DodajPlik", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Returns a plain array of ZalacznikDTO.
        /// </summary>
        public ZalacznikDTO[] Lista(ZalacznikZapytanieDTO dto, string requestId)
        {
            return Call<ZalacznikDTO[]>("Lista", dto, requestId, null);
        }

        public ZalacznikDTO[] Lista(ZalacznikZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ZalacznikDTO[]>("Lista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Delete takes a bare int as its argument; the result of Call&lt;object&gt; is dropped, so
        /// nothing is returned.
        /// </summary>
        public void Usun(int dto, string requestId)
        {
            Call<object>("Usun", dto, requestId, null);
        }

        public void Usun(int dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Usun", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Content also takes just an int and returns the string from Call&lt;string&gt; unchanged.
        /// </summary>
        public string Zawartosc(int dto, string requestId)
        {
            return Call<string>("Zawartosc", dto, requestId, null);
        }

        public string Zawartosc(int dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<string>("Zawartosc", dto, requestId, cancellationToken);
        }
    }
}
