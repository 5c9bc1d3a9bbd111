/*
 * Forwards the single Lista action with a ZasobZapytanieDTO to the inherited Call<T> and returns
 * the ListaRekordowDTO<ZasobDTO> it yields, both with and without a CancellationToken.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class ProgramZasobyController : ApiController
    {
        public ProgramZasobyController(ApiContext context) : base(context)
        {
        }

        public ListaRekordowDTO<ZasobDTO> Lista(ZasobZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<ZasobDTO>>("Lista", dto, requestId, null);
        }

        public ListaRekordowDTO<ZasobDTO> Lista(ZasobZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<ZasobDTO>>("Lista", dto, requestId, cancellationToken);
        }
    }
}
