/*
 * Wraps the print export operation, forwarding a WydrukEksportDTO to the inherited Call and
 * returning a WydrukEksportWynikDTO.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class MediaWydrukiController : ApiController
    {
        public MediaWydrukiController(ApiContext context) : base(context)
        {
        }

        public WydrukEksportWynikDTO Eksport(WydrukEksportDTO dto, string requestId)
        {
            return Call<WydrukEksportWynikDTO>("Eksport", dto, requestId, null);
        }

        /// <summary>
        /// Callable with the DTO alone; the request id and token then default to null.
        /// </summary>
        public WydrukEksportWynikDTO Eksport(WydrukEksportDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<WydrukEksportWynikDTO>("Eksport", dto, requestId, cancellationToken);
        }
    }
}
