/*
 * Forwards three actions to the inherited Call<T>, each with and without a CancellationToken. The
 * results differ in shape: StatusyDlaTypuDanych returns an array, StatusyObiektu a ListaDTO, and
 * UstawStatus a bool.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class StatusyStatusyController : ApiController
    {
        public StatusyStatusyController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns a bare array rather than a list wrapper; whatever Call yields, null included,
        /// reaches the caller.
        /// </summary>
        public StatusDlaTypuDanychDTO[] StatusyDlaTypuDanych(StatusDlaTypuDanychZapytanieDTO dto, string requestId)
        {
            return Call<StatusDlaTypuDanychDTO[]>("StatusyDlaTypuDanych", dto, requestId, null);
        }

        public StatusDlaTypuDanychDTO[] StatusyDlaTypuDanych(StatusDlaTypuDanychZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<StatusDlaTypuDanychDTO[]>("StatusyDlaTypuDanych", dto, requestId, cancellationToken);
        }

        public ListaDTO<StatusObiektuDTO> StatusyObiektu(StatusObiektuZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<StatusObiektuDTO>>("StatusyObiektu", dto, requestId, null);
        }

        public ListaDTO<StatusObiektuDTO> StatusyObiektu(StatusObiektuZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<StatusObiektuDTO>>("StatusyObiektu", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// The bool comes straight from Call&lt;bool&gt;, with no further check in this class.
        /// </summary>
        public bool UstawStatus(StatusUstawienieDTO dto, string requestId)
        {
            return Call<bool>("UstawStatus", dto, requestId, null);
        }

        public bool UstawStatus(StatusUstawienieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<bool>("UstawStatus", dto, requestId, cancellationToken);
        }
    }
}
