/*
 * Wraps the warehouse-list query, forwarding it to the inherited Call.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class MagazynMagazynyController : ApiController
    {
        public MagazynMagazynyController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// The result comes back inside a ListaDTO wrapper rather than as a bare array, unlike
        /// MagazynJednostkiController.
        /// </summary>
        public ListaDTO<MagazynDTO> Magazyny(MagazynZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<MagazynDTO>>("Magazyny", dto, requestId, null);
        }

        public ListaDTO<MagazynDTO> Magazyny(MagazynZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<MagazynDTO>>("Magazyny", dto, requestId, cancellationToken);
        }
    }
}
