using System.Threading;

namespace Allaren.API.Controllers
{
    public class StatusyStatusyController : ApiController
    {
        public StatusyStatusyController(ApiContext context) : base(context)
        {
        }

        public StatusDlaTypuDanychDTO[] StatusyDlaTypuDanych(StatusDlaTypuDanychZapytanieDTO dto, string requestId)
        {
            return Call<StatusDlaTypuDanychDTO[]>("StatusyDlaTypuDanych", dto, requestId, null);
        }

        public StatusDlaTypuDanychDTO[] StatusyDlaTypuDanych(StatusDlaTypuDanychZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<StatusDlaTypuDanychDTO[]>("StatusyDlaTypuDanych", dto, requestId, cancellationToken);
        }

        public StatusObiektuDTO[] StatusyObiektu(StatusObiektuZapytanieDTO dto, string requestId)
        {
            return Call<StatusObiektuDTO[]>("StatusyObiektu", dto, requestId, null);
        }

        public StatusObiektuDTO[] StatusyObiektu(StatusObiektuZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<StatusObiektuDTO[]>("StatusyObiektu", dto, requestId, cancellationToken);
        }

        public void UstawStatus(StatusUstawienieDTO dto, string requestId)
        {
            Call<object>("UstawStatus", dto, requestId, null);
        }

        public void UstawStatus(StatusUstawienieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("UstawStatus", dto, requestId, cancellationToken);
        }
    }
}
