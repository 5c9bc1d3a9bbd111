/*
 * Wraps the settlement-account list query, forwarding it to the inherited Call.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class PlatnosciRozrachunkiController : ApiController
    {
        public PlatnosciRozrachunkiController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns ListaDTO&lt;PlatnoscRozliczenieDTO&gt;, a different wrapper and element type
        /// from PlatnosciPlatnosciController.RozliczeniaLista.
        /// </summary>
        public ListaDTO<PlatnoscRozliczenieDTO> Lista(RozrachunekZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<PlatnoscRozliczenieDTO>>("Lista", dto, requestId, null);
        }

        public ListaDTO<PlatnoscRozliczenieDTO> Lista(RozrachunekZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<PlatnoscRozliczenieDTO>>("Lista", dto, requestId, cancellationToken);
        }
    }
}
