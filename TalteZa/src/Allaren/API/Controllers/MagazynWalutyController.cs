/*
 * Wraps the exchange-rate query, forwarding it to the inherited Call and returning one
 * KursyWalutDTO.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class MagazynWalutyController : ApiController
    {
        public MagazynWalutyController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// The whole rates result is a single DTO, not a list.
        /// </summary>
        public KursyWalutDTO KursyWalut(KursyWalutZapytanieDTO dto, string requestId)
        {
            return Call<KursyWalutDTO>("KursyWalut", dto, requestId, null);
        }

        public KursyWalutDTO KursyWalut(KursyWalutZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<KursyWalutDTO>("KursyWalut", dto, requestId, cancellationToken);
        }
    }
}
