/*
 * Wraps two location operations: reading position history relative to something described by the
 * query, and registering a new position. Each forwards its DTO to the inherited Call.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class MediaMapyController : ApiController
    {
        public MediaMapyController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns a single PolozenieWzgledemDTO for the whole history query.
        /// </summary>
        public PolozenieWzgledemDTO HistoriaPolozeniaWzgledem(PolozenieWzgledemZapytanieDTO dto, string requestId)
        {
            return Call<PolozenieWzgledemDTO>("HistoriaPolozeniaWzgledem", dto, requestId, null);
        }

        public PolozenieWzgledemDTO HistoriaPolozeniaWzgledem(PolozenieWzgledemZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<PolozenieWzgledemDTO>("HistoriaPolozeniaWzgledem", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Registering a position returns UtworzonyRekordDTO, the same result type used by the add
        /// operations in the other controllers.
        /// </summary>
        public UtworzonyRekordDTO ZarejestrujPolozenie(PolozenieNoweDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("ZarejestrujPolozenie", dto, requestId, null);
        }

        public UtworzonyRekordDTO ZarejestrujPolozenie(PolozenieNoweDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("ZarejestrujPolozenie", dto, requestId, cancellationToken);
        }
    }
}
