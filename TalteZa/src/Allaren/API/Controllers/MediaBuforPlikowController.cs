/*
 * Wraps one file-buffer fetch, forwarding to the inherited Call.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class MediaBuforPlikowController : ApiController
    {
        public MediaBuforPlikowController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Here the request is a plain string passed as the DTO argument, and the result is also a
        /// string.
        /// </summary>
        public string Pobierz(string dto, string requestId)
        {
            return Call<string>("Pobierz", dto, requestId, null);
        }

        public string Pobierz(string dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<string>("Pobierz", dto, requestId, cancellationToken);
        }
    }
}
