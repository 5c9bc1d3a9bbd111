/*
 * Offers four lookup and query operations, each forwarding its name literal, payload, request id
 * and optional cancellation token to the inherited Call and returning what Call yields under the
 * generic type given.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class DBController : ApiController
    {
        public DBController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns an array of PoleUzytkownikaDefinicjaDTO straight from Call; SlownikiUzytkownika
        /// follows the same array-returning shape.
        /// </summary>
        public PoleUzytkownikaDefinicjaDTO[] PolaUzytkownika(PoleUzytkownikaZapytanieDTO dto, string requestId)
        {
            return Call<PoleUzytkownikaDefinicjaDTO[]>("PolaUzytkownika", dto, requestId, null);
        }

        public PoleUzytkownikaDefinicjaDTO[] PolaUzytkownika(PoleUzytkownikaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<PoleUzytkownikaDefinicjaDTO[]>("PolaUzytkownika", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Payload and result are both plain strings: Call receives the string unchanged and its
        /// result is typed as string, and nothing in this method builds or parses either one.
        /// </summary>
        public string SelectJson(string dto, string requestId)
        {
            return Call<string>("SelectJson", dto, requestId, null);
        }

        public string SelectJson(string dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<string>("SelectJson", dto, requestId, cancellationToken);
        }

        public SlownikUzytkownikaDTO[] SlownikiUzytkownika(SlownikUzytkownikaZapytanieDTO dto, string requestId)
        {
            return Call<SlownikUzytkownikaDTO[]>("SlownikiUzytkownika", dto, requestId, null);
        }

        public SlownikUzytkownikaDTO[] SlownikiUzytkownika(SlownikUzytkownikaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<SlownikUzytkownikaDTO[]>("SlownikiUzytkownika", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// WyliczRekordy returns a ListaDTO wrapper of RekordZNazwaDTO instead of an array.
        /// </summary>
        public ListaDTO<RekordZNazwaDTO> WyliczRekordy(WyliczRekordyDTO dto, string requestId)
        {
            return Call<ListaDTO<RekordZNazwaDTO>>("WyliczRekordy", dto, requestId, null);
        }

        public ListaDTO<RekordZNazwaDTO> WyliczRekordy(WyliczRekordyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<RekordZNazwaDTO>>("WyliczRekordy", dto, requestId, cancellationToken);
        }
    }
}
