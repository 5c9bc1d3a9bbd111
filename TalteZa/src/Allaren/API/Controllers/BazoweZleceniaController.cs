/*
 * Client for the BazoweZlecenia endpoints: each method posts its DTO through ApiController.Call to
 * the path of this controller plus the method name and returns the parsed reply. Each endpoint has
 * two overloads; by C# overload rules a call with exactly dto and requestId binds to the first,
 * which passes no token, while a call with only dto or with a token binds to the second.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class BazoweZleceniaController : ApiController
    {
        public BazoweZleceniaController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns the single reply as sent; no further pages are requested here.
        /// </summary>
        public ListaRekordowDTO<ZlecenieDTO,ZleceniePodsumowanieDTO> Lista(ZlecenieZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<ZlecenieDTO,ZleceniePodsumowanieDTO>>("Lista", dto, requestId, null);
        }

        public ListaRekordowDTO<ZlecenieDTO,ZleceniePodsumowanieDTO> Lista(ZlecenieZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<ZlecenieDTO,ZleceniePodsumowanieDTO>>("Lista", dto, requestId, cancellationToken);
        }

        public ListaRekordowDTO<ZleceniePozycjaDTO> PozycjeLista(ZleceniePozycjeZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<ZleceniePozycjaDTO>>("PozycjeLista", dto, requestId, null);
        }

        public ListaRekordowDTO<ZleceniePozycjaDTO> PozycjeLista(ZleceniePozycjeZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<ZleceniePozycjaDTO>>("PozycjeLista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Returns a plain array, or null when the transport yields no result.
        /// </summary>
        public ZlecenieRodzajDTO[] Rodzaje(ZlecenieRodzajZapytanieDTO dto, string requestId)
        {
            return Call<ZlecenieRodzajDTO[]>("Rodzaje", dto, requestId, null);
        }

        public ZlecenieRodzajDTO[] Rodzaje(ZlecenieRodzajZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ZlecenieRodzajDTO[]>("Rodzaje", dto, requestId, cancellationToken);
        }
    }
}
