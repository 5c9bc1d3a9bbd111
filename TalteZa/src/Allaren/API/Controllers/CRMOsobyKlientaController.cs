/*
 * Sends update, add and list requests for client persons by handing an operation name, the DTO, a
 * request id and an optional cancellation token to the inherited Call, which supplies every
 * result. Each operation has two overloads that reach the same Call and differ only in whether a
 * token can be given.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class CRMOsobyKlientaController : ApiController
    {
        public CRMOsobyKlientaController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// The value Call returns for "Aktualizuj" is discarded, so success shows only as no
        /// exception coming out of Call.
        /// </summary>
        public void Aktualizuj(OsobaKlientaAktualizacjaDTO dto, string requestId)
        {
            Call<object>("Aktualizuj", dto, requestId, null);
        }

        public void Aktualizuj(OsobaKlientaAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Aktualizuj", dto, requestId, cancellationToken);
        }

        public UtworzonyRekordDTO Dodaj(OsobaKlientaNowaDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, null);
        }

        public UtworzonyRekordDTO Dodaj(OsobaKlientaNowaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, cancellationToken);
        }

        public ListaRekordowDTO<OsobaKlientaDTO> Lista(OsobaKlientaZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<OsobaKlientaDTO>>("Lista", dto, requestId, null);
        }

        public ListaRekordowDTO<OsobaKlientaDTO> Lista(OsobaKlientaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<OsobaKlientaDTO>>("Lista", dto, requestId, cancellationToken);
        }
    }
}
