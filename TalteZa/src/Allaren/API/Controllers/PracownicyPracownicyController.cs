/*
 * Wraps the employee queries: the employee list, groups and a single employee. Each forwards its
 * DTO to the inherited Call.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class PracownicyPracownicyController : ApiController
    {
        public PracownicyPracownicyController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Lista and Pracownik take the same PracownikZapytanie2DTO. Lista returns a ListaDTO of
        /// Pracownik2DTO, while Pracownik returns one Pracownik2DTO.
        /// </summary>
        public ListaDTO<Pracownik2DTO> Lista(PracownikZapytanie2DTO dto, string requestId)
        {
            return Call<ListaDTO<Pracownik2DTO>>("Lista", dto, requestId, null);
        }

        public ListaDTO<Pracownik2DTO> Lista(PracownikZapytanie2DTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<Pracownik2DTO>>("Lista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Groups come back as generic RekordZNazwaDTO records inside ListaDTO.
        /// </summary>
        public ListaDTO<RekordZNazwaDTO> Grupy(GrupaZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<RekordZNazwaDTO>>("Grupy", dto, requestId, null);
        }

        public ListaDTO<RekordZNazwaDTO> Grupy(GrupaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<RekordZNazwaDTO>>("Grupy", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Sends the operation name "Pracownik" and returns one Pracownik2DTO.
        /// </summary>
        public Pracownik2DTO Pracownik(PracownikZapytanie2DTO dto, string requestId)
        {
            return Call<Pracownik2DTO>("Pracownik", dto, requestId, null);
        }

        public Pracownik2DTO Pracownik(PracownikZapytanie2DTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<Pracownik2DTO>("Pracownik", dto, requestId, cancellationToken);
        }
    }
}
