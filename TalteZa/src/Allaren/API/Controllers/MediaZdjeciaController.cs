/*
 * Wraps the photo query, forwarding it to the inherited Call.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class MediaZdjeciaController : ApiController
    {
        public MediaZdjeciaController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns one PlikObiektuDTO, the element type that MediaPlikiController.PlikiObiektu
        /// returns in an array.
        /// </summary>
        public PlikObiektuDTO Zdjecie(ZdjecieZapytanieDTO dto, string requestId)
        {
            return Call<PlikObiektuDTO>("Zdjecie", dto, requestId, null);
        }

        public PlikObiektuDTO Zdjecie(ZdjecieZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<PlikObiektuDTO>("Zdjecie", dto, requestId, cancellationToken);
        }
    }
}
