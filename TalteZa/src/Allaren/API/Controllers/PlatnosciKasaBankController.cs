/*
 * Wraps the cash and bank list query, forwarding it to the inherited Call.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class PlatnosciKasaBankController : ApiController
    {
        public PlatnosciKasaBankController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// The list arrives inside ListaDTO&lt;BankKasaDTO&gt;, not as a bare array.
        /// </summary>
        public ListaDTO<BankKasaDTO> Lista(BankKasaZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<BankKasaDTO>>("Lista", dto, requestId, null);
        }

        public ListaDTO<BankKasaDTO> Lista(BankKasaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<BankKasaDTO>>("Lista", dto, requestId, cancellationToken);
        }
    }
}
