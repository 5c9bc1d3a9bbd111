/*
 * Lists ZgodaRodoDTO records: the query DTO goes with the request id and optional cancellation
 * token to the inherited Call under the name "Lista", and the typed list it returns is passed back
 * unchanged.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class CRMRodoController : ApiController
    {
        public CRMRodoController(ApiContext context) : base(context)
        {
        }

        public ListaRekordowDTO<ZgodaRodoDTO> Lista(ZgodaRodoZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<ZgodaRodoDTO>>("Lista", dto, requestId, null);
        }

        public ListaRekordowDTO<ZgodaRodoDTO> Lista(ZgodaRodoZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<ZgodaRodoDTO>>("Lista", dto, requestId, cancellationToken);
        }
    }
}
