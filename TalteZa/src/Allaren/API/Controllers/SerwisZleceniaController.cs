/*
 * Forwards four actions on ZlecenieSerwisowe records (Aktualizuj, Dodaj, Lista and Usun) to the
 * inherited Call<T>, each as a pair of overloads. ProdukcjaZlecenieController uses the same action
 * names and result shapes; only the DTO types differ, and this class has no Pozycja actions.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class SerwisZleceniaController : ApiController
    {
        public SerwisZleceniaController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// The two-argument overload always passes a null token; name cancellationToken to reach
        /// the other overload.
        /// </summary>
        public void Aktualizuj(ZlecenieSerwisoweAktualizacjaDTO dto, string requestId)
        {
            Call<object>("Aktualizuj", dto, requestId, null);
        }

        public void Aktualizuj(ZlecenieSerwisoweAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Aktualizuj", dto, requestId, cancellationToken);
        }

        public UtworzonyRekordDTO Dodaj(ZlecenieSerwisoweNoweDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, null);
        }

        public UtworzonyRekordDTO Dodaj(ZlecenieSerwisoweNoweDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Call&lt;T&gt; gets the closed type with ZlecenieSerwisowePodsumowanieDTO as its second
        /// argument, so this type must match what Lista yields.
        /// </summary>
        public ListaRekordowDTO<ZlecenieSerwisoweDTO,ZlecenieSerwisowePodsumowanieDTO> Lista(ZlecenieSerwisoweZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<ZlecenieSerwisoweDTO,ZlecenieSerwisowePodsumowanieDTO>>("Lista", dto, requestId, null);
        }

        public ListaRekordowDTO<ZlecenieSerwisoweDTO,ZlecenieSerwisowePodsumowanieDTO> Lista(ZlecenieSerwisoweZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<ZlecenieSerwisoweDTO,ZlecenieSerwisowePodsumowanieDTO>>("Lista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Reuses ZlecenieSerwisoweAktualizacjaDTO, the same request type as Aktualizuj, so only
        /// the action string tells the two apart.
        /// </summary>
        public void Usun(ZlecenieSerwisoweAktualizacjaDTO dto, string requestId)
        {
            Call<object>("Usun", dto, requestId, null);
        }

        public void Usun(ZlecenieSerwisoweAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Usun", dto, requestId, cancellationToken);
        }
    }
}
