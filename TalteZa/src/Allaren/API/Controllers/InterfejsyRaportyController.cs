/*
 * Exposes report operations as thin wrappers around the inherited Call<T>. Each public method
 * passes a fixed operation name string, its request DTO, an optional request id and an optional
 * cancellation token, and returns the value typed as T. The class holds no state of its own; the
 * ApiContext goes straight to the base constructor. Every operation comes as a pair of overloads
 * that differ only in the trailing optional token.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class InterfejsyRaportyController : ApiController
    {
        public InterfejsyRaportyController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// When called with exactly two arguments, e.g. DefinicjeMobilne(dto, "r1"), C# binds to
        /// this overload rather than the next one, because here no default value has to be filled
        /// in. It passes a null token, so the result matches the optional form.
        /// </summary>
        public RaportMobilnyDefinicjaDTO[] DefinicjeMobilne(RaportDefinicjaZapytanieDTO dto, string requestId)
        {
            return Call<RaportMobilnyDefinicjaDTO[]>("DefinicjeMobilne", dto, requestId, null);
        }

        public RaportMobilnyDefinicjaDTO[] DefinicjeMobilne(RaportDefinicjaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<RaportMobilnyDefinicjaDTO[]>("DefinicjeMobilne", dto, requestId, cancellationToken);
        }

        public RaportDTO[] Lista(RaportZapytanieDTO dto, string requestId)
        {
            return Call<RaportDTO[]>("Lista", dto, requestId, null);
        }

        public RaportDTO[] Lista(RaportZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<RaportDTO[]>("Lista", dto, requestId, cancellationToken);
        }

        public string NazwaWyswietlana(RaportNazwaWyswietlanaZapytanieDTO dto, string requestId)
        {
            return Call<string>("NazwaWyswietlana", dto, requestId, null);
        }

        public string NazwaWyswietlana(RaportNazwaWyswietlanaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<string>("NazwaWyswietlana", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Returns a single RaportMobilnyWynikDTO, where DefinicjeMobilne and Lista return arrays.
        /// </summary>
        public RaportMobilnyWynikDTO WynikMobilny(RaportMobilnyZapytanieDTO dto, string requestId)
        {
            return Call<RaportMobilnyWynikDTO>("WynikMobilny", dto, requestId, null);
        }

        public RaportMobilnyWynikDTO WynikMobilny(RaportMobilnyZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<RaportMobilnyWynikDTO>("WynikMobilny", dto, requestId, cancellationToken);
        }
    }
}
