/*
 * Wraps the product operations: updating and adding products, and reading prices, individual
 * prices, customer characteristics, price groups, product groups, alternative units, batch stock,
 * the product list and stock levels. Each method hands its operation name, DTO, request id and
 * optional token to the inherited Call<T> and returns the value as T. Result shapes differ by
 * operation: some return a ListaRekordowDTO<T>, some a plain array, one a UtworzonyRekordDTO and
 * one nothing. Except for StanyPartii, every operation has both the two-argument and the
 * optional-token overload.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class MagazynTowaryController : ApiController
    {
        public MagazynTowaryController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Calls with T = object and discards the returned value, so the caller gets nothing back
        /// from an update.
        /// </summary>
        public void Aktualizuj(TowarAktualizacjaDTO dto, string requestId)
        {
            Call<object>("Aktualizuj", dto, requestId, null);
        }

        /// <summary>
        /// The token overload of the update; as above, the value from Call is dropped.
        /// </summary>
        public void Aktualizuj(TowarAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Aktualizuj", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Price rows come wrapped in ListaRekordowDTO&lt;TowarCenaDTO&gt;, the same wrapper used
        /// by the other record-list queries here.
        /// </summary>
        public ListaRekordowDTO<TowarCenaDTO> Ceny(TowarCenaZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<TowarCenaDTO>>("Ceny", dto, requestId, null);
        }

        public ListaRekordowDTO<TowarCenaDTO> Ceny(TowarCenaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<TowarCenaDTO>>("Ceny", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Individual prices use their own query and result DTOs, separate from Ceny.
        /// </summary>
        public ListaRekordowDTO<CenaIndywidualnaDTO> CenyIndywidualne(CenaIndywidualnaZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<CenaIndywidualnaDTO>>("CenyIndywidualne", dto, requestId, null);
        }

        public ListaRekordowDTO<CenaIndywidualnaDTO> CenyIndywidualne(CenaIndywidualnaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<CenaIndywidualnaDTO>>("CenyIndywidualne", dto, requestId, cancellationToken);
        }

        public ListaRekordowDTO<TowarCharakterystykaKlientaDTO> CharakterystykiKlientow(TowarCharakterystykaKlientaZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<TowarCharakterystykaKlientaDTO>>("CharakterystykiKlientow", dto, requestId, null);
        }

        public ListaRekordowDTO<TowarCharakterystykaKlientaDTO> CharakterystykiKlientow(TowarCharakterystykaKlientaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<TowarCharakterystykaKlientaDTO>>("CharakterystykiKlientow", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Adding a product returns UtworzonyRekordDTO rather than the product itself.
        /// </summary>
        public UtworzonyRekordDTO Dodaj(TowarNowyDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, null);
        }

        public UtworzonyRekordDTO Dodaj(TowarNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Price groups and product groups, below, return plain arrays, not a ListaRekordowDTO.
        /// </summary>
        public GrupaCenDTO[] GrupyCen(GrupaCenZapytanieDTO dto, string requestId)
        {
            return Call<GrupaCenDTO[]>("GrupyCen", dto, requestId, null);
        }

        public GrupaCenDTO[] GrupyCen(GrupaCenZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<GrupaCenDTO[]>("GrupyCen", dto, requestId, cancellationToken);
        }

        public GrupaTowarowDTO[] GrupyTowarow(GrupaTowarowZapytanieDTO dto, string requestId)
        {
            return Call<GrupaTowarowDTO[]>("GrupyTowarow", dto, requestId, null);
        }

        public GrupaTowarowDTO[] GrupyTowarow(GrupaTowarowZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<GrupaTowarowDTO[]>("GrupyTowarow", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Alternative units per product, wrapped in ListaRekordowDTO.
        /// </summary>
        public ListaRekordowDTO<TowarJednostkaAlternatywnaDTO> JednostkiAlternatywne(TowarJednostkaAlternatywnaZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<TowarJednostkaAlternatywnaDTO>>("JednostkiAlternatywne", dto, requestId, null);
        }

        public ListaRekordowDTO<TowarJednostkaAlternatywnaDTO> JednostkiAlternatywne(TowarJednostkaAlternatywnaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<TowarJednostkaAlternatywnaDTO>>("JednostkiAlternatywne", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// This operation has only the optional-token overload, so StanyPartii(dto, "r1") binds
        /// here as well. The result is a plain array of TowarStanPartiiDTO.
        /// </summary>
        public TowarStanPartiiDTO[] StanyPartii(TowarStanPartiiZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<TowarStanPartiiDTO[]>("StanyPartii", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// A call with two arguments picks this overload and passes a null token.
        /// </summary>
        public ListaRekordowDTO<TowarDTO> Lista(TowarZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<TowarDTO>>("Lista", dto, requestId, null);
        }

        public ListaRekordowDTO<TowarDTO> Lista(TowarZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<TowarDTO>>("Lista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Stock levels use TowarStanZapytanieDTO, a different query type from StanyPartii's.
        /// </summary>
        public ListaRekordowDTO<TowarStanDTO> Stany(TowarStanZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<TowarStanDTO>>("Stany", dto, requestId, null);
        }

        public ListaRekordowDTO<TowarStanDTO> Stany(TowarStanZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<TowarStanDTO>>("Stany", dto, requestId, cancellationToken);
        }
    }
}
