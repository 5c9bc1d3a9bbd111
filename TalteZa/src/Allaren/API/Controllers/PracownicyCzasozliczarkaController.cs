/*
 * Wraps the work-time operations: adding imported work, listing work, starting work and finishing
 * it. Each method forwards its operation name and argument to the inherited Call<T>.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class PracownicyCzasozliczarkaController : ApiController
    {
        public PracownicyCzasozliczarkaController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Adding takes a PracaImportDTO, while starting work below takes a PracaNowaDTO; both
        /// return UtworzonyRekordDTO.
        /// </summary>
        public UtworzonyRekordDTO Dodaj(PracaImportDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, null);
        }

        public UtworzonyRekordDTO Dodaj(PracaImportDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Results come in ListaRekordowDTO&lt;PracaDTO&gt;.
        /// </summary>
        public ListaRekordowDTO<PracaDTO> Lista(PracaZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<PracaDTO>>("Lista", dto, requestId, null);
        }

        public ListaRekordowDTO<PracaDTO> Lista(PracaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<PracaDTO>>("Lista", dto, requestId, cancellationToken);
        }

        public UtworzonyRekordDTO RozpocznijPrace(PracaNowaDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("RozpocznijPrace", dto, requestId, null);
        }

        public UtworzonyRekordDTO RozpocznijPrace(PracaNowaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("RozpocznijPrace", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Finishing takes a bare int as its argument and returns nothing; the value of
        /// Call&lt;object&gt; is dropped.
        /// </summary>
        public void ZakonczPrace(int dto, string requestId)
        {
            Call<object>("ZakonczPrace", dto, requestId, null);
        }

        public void ZakonczPrace(int dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("ZakonczPrace", dto, requestId, cancellationToken);
        }
    }
}
