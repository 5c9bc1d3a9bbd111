/*
 * Sends a WyszukiwarkaZapytanieDTO to the Szukaj action through the inherited Call<T> and returns
 * the WyszukiwarkaWynikDTO array it yields. One overload passes no token; the other accepts an
 * optional CancellationToken.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class WyszukiwarkaController : ApiController
    {
        public WyszukiwarkaController(ApiContext context) : base(context)
        {
        }

        public WyszukiwarkaWynikDTO[] Szukaj(WyszukiwarkaZapytanieDTO dto, string requestId)
        {
            return Call<WyszukiwarkaWynikDTO[]>("Szukaj", dto, requestId, null);
        }

        public WyszukiwarkaWynikDTO[] Szukaj(WyszukiwarkaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<WyszukiwarkaWynikDTO[]>("Szukaj", dto, requestId, cancellationToken);
        }
    }
}
