/*
 * Updates, adds, lists and deletes projects through the inherited Call, to which each method
 * passes a fixed operation name, its DTO, a request id and an optional cancellation token. Paired
 * overloads send identical arguments, except that the one without a token parameter always passes
 * null for it.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class CRMProjektyController : ApiController
    {
        public CRMProjektyController(ApiContext context) : base(context)
        {
        }

        public void Aktualizuj(ProjektAktualizacjaDTO dto, string requestId)
        {
            Call<object>("Aktualizuj", dto, requestId, null);
        }

        public void Aktualizuj(ProjektAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Aktualizuj", dto, requestId, cancellationToken);
        }

        public UtworzonyRekordDTO Dodaj(ProjektNowyDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, null);
        }

        public UtworzonyRekordDTO Dodaj(ProjektNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Call returns a list typed with two parameters, ProjektDTO rows and a
        /// ProjektPodsumowanieDTO, and this method hands it back unchanged.
        /// </summary>
        public ListaRekordowDTO<ProjektDTO,ProjektPodsumowanieDTO> Lista(ProjektZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<ProjektDTO,ProjektPodsumowanieDTO>>("Lista", dto, requestId, null);
        }

        public ListaRekordowDTO<ProjektDTO,ProjektPodsumowanieDTO> Lista(ProjektZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<ProjektDTO,ProjektPodsumowanieDTO>>("Lista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Deletion is driven by a ProjektAktualizacjaDTO, the type Aktualizuj also takes; the two
        /// calls differ only in the literal "Usun".
        /// </summary>
        public void Usun(ProjektAktualizacjaDTO dto, string requestId)
        {
            Call<object>("Usun", dto, requestId, null);
        }

        public void Usun(ProjektAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Usun", dto, requestId, cancellationToken);
        }
    }
}
