/*
 * Updates, adds, lists and deletes processes, each by passing an operation name literal and a DTO
 * to the inherited Call along with a request id and an optional cancellation token. The method
 * name itself is never sent; only the string literal decides which operation Call receives.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class CRMProcesyController : ApiController
    {
        public CRMProcesyController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// For Aktualizuj(dto, "r1") both overloads fit, and C# picks this one because it needs no
        /// default argument; Aktualizuj(dto) binds to the next one. Both end in the same Call, here
        /// with a null token.
        /// </summary>
        public void Aktualizuj(ProcesAktualizacjaDTO dto, string requestId)
        {
            Call<object>("Aktualizuj", dto, requestId, null);
        }

        public void Aktualizuj(ProcesAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Aktualizuj", dto, requestId, cancellationToken);
        }

        public UtworzonyRekordDTO Dodaj(ProcesNowyDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, null);
        }

        public UtworzonyRekordDTO Dodaj(ProcesNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, cancellationToken);
        }

        public ListaRekordowDTO<ProcesDTO,ProcesPodsumowanieDTO> Lista(ProcesZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<ProcesDTO,ProcesPodsumowanieDTO>>("Lista", dto, requestId, null);
        }

        public ListaRekordowDTO<ProcesDTO,ProcesPodsumowanieDTO> Lista(ProcesZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<ProcesDTO,ProcesPodsumowanieDTO>>("Lista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Usun takes the same ProcesAktualizacjaDTO type as Aktualizuj; only the literal passed to
        /// Call differs.
        /// </summary>
        public void Usun(ProcesAktualizacjaDTO dto, string requestId)
        {
            Call<object>("Usun", dto, requestId, null);
        }

        public void Usun(ProcesAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Usun", dto, requestId, cancellationToken);
        }
    }
}
