/*
 * Forwards six actions on ZlecenieProdukcyjne records and their Pozycja entries to the inherited
 * Call<T>, one action name string each. Every action comes as a pair of overloads that differ only
 * in whether a CancellationToken can be passed. The controller keeps no fields; the ApiContext
 * given to the constructor goes straight to the base class. Usun sends the same
 * ZlecenieProdukcyjneAktualizacjaDTO type that Aktualizuj does, so the action string is the only
 * thing that tells the two calls apart.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class ProdukcjaZlecenieController : ApiController
    {
        public ProdukcjaZlecenieController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Calls that give both dto and requestId land on this overload, which always passes a null
        /// token to Call.
        /// </summary>
        public void Aktualizuj(ZlecenieProdukcyjneAktualizacjaDTO dto, string requestId)
        {
            Call<object>("Aktualizuj", dto, requestId, null);
        }

        public void Aktualizuj(ZlecenieProdukcyjneAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Aktualizuj", dto, requestId, cancellationToken);
        }

        public void AktualizujPozycjeZlecenia(PozycjaZleceniaProdukcyjnegoAktualizacjaDTO dto, string requestId)
        {
            Call<object>("AktualizujPozycjeZlecenia", dto, requestId, null);
        }

        public void AktualizujPozycjeZlecenia(PozycjaZleceniaProdukcyjnegoAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("AktualizujPozycjeZlecenia", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Returns the UtworzonyRekordDTO that Call yields for Dodaj. This overload never passes a
        /// token, so a caller who needs cancellation must name the parameter on the next one.
        /// </summary>
        public UtworzonyRekordDTO Dodaj(ZlecenieProdukcyjneNoweDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, null);
        }

        public UtworzonyRekordDTO Dodaj(ZlecenieProdukcyjneNoweDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, cancellationToken);
        }

        public UtworzonyRekordDTO DodajPozycjeZlecenia(PozycjaZleceniaProdukcyjnegoNowaDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("DodajPozycjeZlecenia", dto, requestId, null);
        }

        public UtworzonyRekordDTO DodajPozycjeZlecenia(PozycjaZleceniaProdukcyjnegoNowaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("DodajPozycjeZlecenia", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Call&lt;T&gt; receives the full closed type pairing ZlecenieProdukcyjneDTO with
        /// ZlecenieProdukcyjnePodsumowanieDTO, so any change here must match what the Lista action
        /// yields.
        /// </summary>
        public ListaRekordowDTO<ZlecenieProdukcyjneDTO,ZlecenieProdukcyjnePodsumowanieDTO> Lista(ZlecenieProdukcyjneZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<ZlecenieProdukcyjneDTO,ZlecenieProdukcyjnePodsumowanieDTO>>("Lista", dto, requestId, null);
        }

        public ListaRekordowDTO<ZlecenieProdukcyjneDTO,ZlecenieProdukcyjnePodsumowanieDTO> Lista(ZlecenieProdukcyjneZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<ZlecenieProdukcyjneDTO,ZlecenieProdukcyjnePodsumowanieDTO>>("Lista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Takes the same request type as Aktualizuj; swapping the two action literals would send
        /// one action's request to the other without any compile error.
        /// </summary>
        public void Usun(ZlecenieProdukcyjneAktualizacjaDTO dto, string requestId)
        {
            Call<object>("Usun", dto, requestId, null);
        }

        public void Usun(ZlecenieProdukcyjneAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Usun", dto, requestId, cancellationToken);
        }
    }
}
