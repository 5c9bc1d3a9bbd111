/*
 * Wraps one unit-lookup operation, forwarding the query DTO to the inherited Call and returning an
 * array of JednostkaDTO.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class MagazynJednostkiController : ApiController
    {
        public MagazynJednostkiController(ApiContext context) : base(context)
        {
        }

        public JednostkaDTO[] Jednostki(JednostkaZapytanieDTO dto, string requestId)
        {
            return Call<JednostkaDTO[]>("Jednostki", dto, requestId, null);
        }

        /// <summary>
        /// A call with only the DTO binds here, with a null request id and no token.
        /// </summary>
        public JednostkaDTO[] Jednostki(JednostkaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<JednostkaDTO[]>("Jednostki", dto, requestId, cancellationToken);
        }
    }
}
