/*
 * Wraps a single view-navigation operation, forwarding it to the inherited Call<WidokDTO>.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class InterfejsyWidokiController : ApiController
    {
        public InterfejsyWidokiController(ApiContext context) : base(context)
        {
        }

        public WidokDTO Nawiguj(WidokZapytanieDTO dto, string requestId)
        {
            return Call<WidokDTO>("Nawiguj", dto, requestId, null);
        }

        /// <summary>
        /// Callable with the DTO alone; requestId and the token then both reach Call as null.
        /// </summary>
        public WidokDTO Nawiguj(WidokZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<WidokDTO>("Nawiguj", dto, requestId, cancellationToken);
        }
    }
}
