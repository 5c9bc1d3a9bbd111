/*
 * Fetches mail records through the single "Lista" operation: the query DTO, request id and
 * optional cancellation token go unchanged to the inherited Call, and its result comes back as a
 * MailDTO array.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class CRMMailController : ApiController
    {
        public CRMMailController(ApiContext context) : base(context)
        {
        }

        public MailDTO[] Lista(MailZapytanieDTO dto, string requestId)
        {
            return Call<MailDTO[]>("Lista", dto, requestId, null);
        }

        public MailDTO[] Lista(MailZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<MailDTO[]>("Lista", dto, requestId, cancellationToken);
        }
    }
}
