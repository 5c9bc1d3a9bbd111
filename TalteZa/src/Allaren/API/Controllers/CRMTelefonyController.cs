/*
 * Wraps five operations on TelefonDTO records, covering update, add, list, search and delete, each
 * forwarding an operation name literal, its DTO, a request id and an optional cancellation token
 * to the inherited Call. Every operation comes as two overloads that end in the same Call; the
 * first is the one used when a request id is given without a token.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class CRMTelefonyController : ApiController
    {
        public CRMTelefonyController(ApiContext context) : base(context)
        {
        }

        public void Aktualizuj(TelefonAktualizacjaDTO dto, string requestId)
        {
            Call<object>("Aktualizuj", dto, requestId, null);
        }

        public void Aktualizuj(TelefonAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Aktualizuj", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Returns the UtworzonyRekordDTO that Call produces for "Dodaj"; nothing is kept in this
        /// controller.
        /// </summary>
        public UtworzonyRekordDTO Dodaj(TelefonPowiazanyNowyDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, null);
        }

        public UtworzonyRekordDTO Dodaj(TelefonPowiazanyNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, cancellationToken);
        }

        public ListaRekordowDTO<TelefonDTO> Lista(TelefonZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<TelefonDTO>>("Lista", dto, requestId, null);
        }

        public ListaRekordowDTO<TelefonDTO> Lista(TelefonZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<TelefonDTO>>("Lista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Szukaj returns a ListaDTO wrapper of TelefonSzukanyWynikDTO, whereas Lista returns a
        /// ListaRekordowDTO of TelefonDTO.
        /// </summary>
        public ListaDTO<TelefonSzukanyWynikDTO> Szukaj(TelefonSzukanyDTO dto, string requestId)
        {
            return Call<ListaDTO<TelefonSzukanyWynikDTO>>("Szukaj", dto, requestId, null);
        }

        public ListaDTO<TelefonSzukanyWynikDTO> Szukaj(TelefonSzukanyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<TelefonSzukanyWynikDTO>>("Szukaj", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Usun takes its own TelefonUsuniecieDTO and discards Call's result.
        /// </summary>
        public void Usun(TelefonUsuniecieDTO dto, string requestId)
        {
            Call<object>("Usun", dto, requestId, null);
        }

        public void Usun(TelefonUsuniecieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Usun", dto, requestId, cancellationToken);
        }
    }
}
