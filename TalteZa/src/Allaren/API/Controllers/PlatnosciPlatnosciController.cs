/*
 * Wraps the payment operations: adding a payment, adding a maximal settlement, listing payments
 * and settlements, preparing a new payment, reversing one and removing a settlement. Every method
 * forwards its operation name, argument, request id and optional token to the inherited Call<T>.
 * The void operations call Call<object> and discard its value.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class PlatnosciPlatnosciController : ApiController
    {
        public PlatnosciPlatnosciController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Takes a PlatnoscNowaDTO and returns the UtworzonyRekordDTO produced by Call.
        /// </summary>
        public UtworzonyRekordDTO Dodaj(PlatnoscNowaDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, null);
        }

        public UtworzonyRekordDTO Dodaj(PlatnoscNowaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Returns nothing; the value from Call&lt;object&gt; is dropped.
        /// </summary>
        public void DodajRozliczenieMaksymalne(PlatnoscRozliczenieMaksimumNoweDTO dto, string requestId)
        {
            Call<object>("DodajRozliczenieMaksymalne", dto, requestId, null);
        }

        public void DodajRozliczenieMaksymalne(PlatnoscRozliczenieMaksimumNoweDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("DodajRozliczenieMaksymalne", dto, requestId, cancellationToken);
        }

        public ListaRekordowDTO<PlatnoscDTO> Lista(PlatnoscZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<PlatnoscDTO>>("Lista", dto, requestId, null);
        }

        public ListaRekordowDTO<PlatnoscDTO> Lista(PlatnoscZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<PlatnoscDTO>>("Lista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Returns a PlatnoscNowaDTO, the same type Dodaj accepts, so its result can be passed to
        /// Dodaj as is.
        /// </summary>
        public PlatnoscNowaDTO Przygotuj(PlatnoscPrzygotujZapytanieDTO dto, string requestId)
        {
            return Call<PlatnoscNowaDTO>("Przygotuj", dto, requestId, null);
        }

        public PlatnoscNowaDTO Przygotuj(PlatnoscPrzygotujZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<PlatnoscNowaDTO>("Przygotuj", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Settlements come in ListaRekordowDTO&lt;RozliczenieDTO&gt;, a different shape from
        /// PlatnosciRozrachunkiController.Lista.
        /// </summary>
        public ListaRekordowDTO<RozliczenieDTO> RozliczeniaLista(RozliczenieZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<RozliczenieDTO>>("RozliczeniaLista", dto, requestId, null);
        }

        public ListaRekordowDTO<RozliczenieDTO> RozliczeniaLista(RozliczenieZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<RozliczenieDTO>>("RozliczeniaLista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Reversal takes a bare int as its argument and returns nothing.
        /// </summary>
        public void Storno(int dto, string requestId)
        {
            Call<object>("Storno", dto, requestId, null);
        }

        public void Storno(int dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Storno", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Removing a settlement takes a DTO rather than an int, unlike Storno.
        /// </summary>
        public void UsunRozliczenie(RozliczenieUsunZapytanieDTO dto, string requestId)
        {
            Call<object>("UsunRozliczenie", dto, requestId, null);
        }

        public void UsunRozliczenie(RozliczenieUsunZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("UsunRozliczenie", dto, requestId, cancellationToken);
        }
    }
}
