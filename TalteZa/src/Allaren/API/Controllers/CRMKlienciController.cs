/*
 * Client for the CRMKlienci endpoints: each method sends its DTO, request id and optional token
 * through ApiController.Call to this controller's path plus the method name and returns the
 * deserialized reply. Every endpoint has two overloads sharing one path; a call giving exactly dto
 * and requestId resolves to the one without a token, any other call to the one with optional
 * requestId and token.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class CRMKlienciController : ApiController
    {
        public CRMKlienciController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// Void endpoint through Call&lt;object&gt;: a 2xx body is not read, so success yields
        /// nothing and a non-2xx status raises ApiException.
        /// </summary>
        public void Aktualizuj(ZmianaDanychKlientaDTO dto, string requestId)
        {
            Call<object>("Aktualizuj", dto, requestId, null);
        }

        public void Aktualizuj(ZmianaDanychKlientaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Aktualizuj", dto, requestId, cancellationToken);
        }

        public UtworzonyRekordDTO Dodaj(KlientNowyDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, null);
        }

        public UtworzonyRekordDTO Dodaj(KlientNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Returns ListaDTO, the reply type that ApiPagedList's load delegate produces, rather than
        /// the ListaRekordowDTO of Lista below.
        /// </summary>
        public ListaDTO<KlientGrupaDTO> Grupy(KlientGrupaZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<KlientGrupaDTO>>("Grupy", dto, requestId, null);
        }

        public ListaDTO<KlientGrupaDTO> Grupy(KlientGrupaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<KlientGrupaDTO>>("Grupy", dto, requestId, cancellationToken);
        }

        public ListaRekordowDTO<KlientDTO> Lista(KlientZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<KlientDTO>>("Lista", dto, requestId, null);
        }

        public ListaRekordowDTO<KlientDTO> Lista(KlientZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<KlientDTO>>("Lista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// The reply is deserialized straight into KlientDTO; a null result from the transport
        /// gives null.
        /// </summary>
        public KlientDTO PobierzZGus(KlientZGusSzukanyDTO dto, string requestId)
        {
            return Call<KlientDTO>("PobierzZGus", dto, requestId, null);
        }

        public KlientDTO PobierzZGus(KlientZGusSzukanyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<KlientDTO>("PobierzZGus", dto, requestId, cancellationToken);
        }

        public RaportZadluzeniaDTO RaportZadluzenia(RaportZadluzeniaZapytanieDTO dto, string requestId)
        {
            return Call<RaportZadluzeniaDTO>("RaportZadluzenia", dto, requestId, null);
        }

        public RaportZadluzeniaDTO RaportZadluzenia(RaportZadluzeniaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<RaportZadluzeniaDTO>("RaportZadluzenia", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// The reply type differs from the KlientSzukanyDTO sent; both come from the shared
        /// serializer.
        /// </summary>
        public KlientSzukanyZRachunkiemBankowymDTO Szukaj(KlientSzukanyDTO dto, string requestId)
        {
            return Call<KlientSzukanyZRachunkiemBankowymDTO>("Szukaj", dto, requestId, null);
        }

        public KlientSzukanyZRachunkiemBankowymDTO Szukaj(KlientSzukanyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<KlientSzukanyZRachunkiemBankowymDTO>("Szukaj", dto, requestId, cancellationToken);
        }
    }
}
