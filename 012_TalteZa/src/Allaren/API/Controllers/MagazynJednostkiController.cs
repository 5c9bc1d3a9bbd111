using System.Threading;

namespace Allaren.API.Controllers
{
    public class MagazynJednostkiController : ApiController
    {
        public MagazynJednostkiController(ApiContext context) : base(context)
        {
        }

        public ListaDTO<JednostkaDTO> Jednostki(JednostkaZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<JednostkaDTO>>("Jednostki", dto, requestId, null);
        }

        public ListaDTO<JednostkaDTO> Jednostki(JednostkaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<JednostkaDTO>>("Jednostki", dto, requestId, cancellationToken);
        }
    }
}
