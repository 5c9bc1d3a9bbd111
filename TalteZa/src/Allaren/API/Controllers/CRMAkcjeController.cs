/*
 * Client for the CRMAkcje endpoints, both read-only list calls sent through ApiController.Call
 * under this controller's path; each endpoint has a token-less overload, chosen when exactly dto
 * and requestId are passed, and one with optional requestId and token.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class CRMAkcjeController : ApiController
    {
        public CRMAkcjeController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// One reply only; any paging is up to the caller through the query DTO.
        /// </summary>
        public ListaRekordowDTO<AkcjaLimitTowaruDTO> LimityTowarow(AkcjaLimitTowaruZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<AkcjaLimitTowaruDTO>>("LimityTowarow", dto, requestId, null);
        }

        public ListaRekordowDTO<AkcjaLimitTowaruDTO> LimityTowarow(AkcjaLimitTowaruZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<AkcjaLimitTowaruDTO>>("LimityTowarow", dto, requestId, cancellationToken);
        }

        public ListaRekordowDTO<AkcjaUczestnikDTO> Uczestnicy(AkcjaUczestnikZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<AkcjaUczestnikDTO>>("Uczestnicy", dto, requestId, null);
        }

        public ListaRekordowDTO<AkcjaUczestnikDTO> Uczestnicy(AkcjaUczestnikZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<AkcjaUczestnikDTO>>("Uczestnicy", dto, requestId, cancellationToken);
        }
    }
}
