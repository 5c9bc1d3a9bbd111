using System.Threading;

namespace Allaren.API.Controllers
{
    public class CRMAkcjeController : ApiController
    {
        public CRMAkcjeController(ApiContext context) : base(context)
        {
        }

        public ListaDTO<AkcjaLimitTowaruDTO> LimityTowarow(AkcjaLimitTowaruZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<AkcjaLimitTowaruDTO>>("LimityTowarow", dto, requestId, null);
        }

        public ListaDTO<AkcjaLimitTowaruDTO> LimityTowarow(AkcjaLimitTowaruZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<AkcjaLimitTowaruDTO>>("LimityTowarow", dto, requestId, cancellationToken);
        }

        public ListaDTO<AkcjaUczestnikDTO> Uczestnicy(AkcjaUczestnikZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<AkcjaUczestnikDTO>>("Uczestnicy", dto, requestId, null);
        }

        public ListaDTO<AkcjaUczestnikDTO> Uczestnicy(AkcjaUczestnikZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<AkcjaUczestnikDTO>>("Uczestnicy", dto, requestId, cancellationToken);
        }
    }
}
