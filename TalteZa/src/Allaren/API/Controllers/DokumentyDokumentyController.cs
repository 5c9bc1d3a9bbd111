/*
 * Wraps the document operations: updating documents and their Pozycja entries, fifteen typed Dodaj
 * variants, adding, preparing, listing and removing Pozycja entries, several read-only lookups,
 * and deleting and closing documents. Every method sends a fixed operation name literal, its
 * payload, a request id and an optional cancellation token to the inherited Call, returning Call's
 * result under the method's generic type or dropping it for void methods. Each operation comes as
 * two overloads that reach the same Call; C# picks the first when a request id is passed without a
 * token.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class DokumentyDokumentyController : ApiController
    {
        /// <summary>
        /// The context is handed to ApiController unchanged; this class declares no fields of its
        /// own.
        /// </summary>
        public DokumentyDokumentyController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// For Aktualizuj(dto, "r1") both overloads apply and this one wins because it needs no
        /// default argument; Aktualizuj(dto) binds to the next overload. Both send "Aktualizuj"
        /// with the same payload, this one with a null token.
        /// </summary>
        public void Aktualizuj(DokumentAktualizacjaDTO dto, string requestId)
        {
            Call<object>("Aktualizuj", dto, requestId, null);
        }

        public void Aktualizuj(DokumentAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Aktualizuj", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Pozycja updates go under the literal "AktualizujPozycje" with a
        /// DokumentPozycjaAktualizacjaDTO, separate from the document-level Aktualizuj.
        /// </summary>
        public void AktualizujPozycje(DokumentPozycjaAktualizacjaDTO dto, string requestId)
        {
            Call<object>("AktualizujPozycje", dto, requestId, null);
        }

        public void AktualizujPozycje(DokumentPozycjaAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("AktualizujPozycje", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// DodajAP opens a run of fifteen Dodaj methods that differ only in payload type and in the
        /// two-letter suffix of the literal, and all return DokumentUtworzonyDTO. Call receives the
        /// literal, not the method name, and a literal that does not match its method still
        /// compiles, so adding a kind means keeping the two in step by hand.
        /// </summary>
        public DokumentUtworzonyDTO DodajAP(DokumentAPNowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajAP", dto, requestId, null);
        }

        public DokumentUtworzonyDTO DodajAP(DokumentAPNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajAP", dto, requestId, cancellationToken);
        }

        public DokumentUtworzonyDTO DodajAW(DokumentAWNowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajAW", dto, requestId, null);
        }

        public DokumentUtworzonyDTO DodajAW(DokumentAWNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajAW", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// The literal carries the same suffix as the payload type's name, DokumentFVNowyDTO to
        /// "DodajFV", a pattern every Dodaj variant here follows.
        /// </summary>
        public DokumentUtworzonyDTO DodajFV(DokumentFVNowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajFV", dto, requestId, null);
        }

        public DokumentUtworzonyDTO DodajFV(DokumentFVNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajFV", dto, requestId, cancellationToken);
        }

        public DokumentUtworzonyDTO DodajKO(DokumentKONowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajKO", dto, requestId, null);
        }

        public DokumentUtworzonyDTO DodajKO(DokumentKONowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajKO", dto, requestId, cancellationToken);
        }

        public DokumentUtworzonyDTO DodajMM(DokumentMMNowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajMM", dto, requestId, null);
        }

        public DokumentUtworzonyDTO DodajMM(DokumentMMNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajMM", dto, requestId, cancellationToken);
        }

        public DokumentUtworzonyDTO DodajOF(DokumentOFNowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajOF", dto, requestId, null);
        }

        /// <summary>
        /// DodajOF, like its neighbours, sends only the payload, request id and token; no
        /// validation of the DokumentOFNowyDTO is done in this method.
        /// </summary>
        public DokumentUtworzonyDTO DodajOF(DokumentOFNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajOF", dto, requestId, cancellationToken);
        }

        public DokumentUtworzonyDTO DodajPF(DokumentPFNowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajPF", dto, requestId, null);
        }

        public DokumentUtworzonyDTO DodajPF(DokumentPFNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajPF", dto, requestId, cancellationToken);
        }

        public DokumentUtworzonyDTO DodajPR(DokumentPRNowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajPR", dto, requestId, null);
        }

        public DokumentUtworzonyDTO DodajPR(DokumentPRNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajPR", dto, requestId, cancellationToken);
        }

        public DokumentUtworzonyDTO DodajPW(DokumentPWNowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajPW", dto, requestId, null);
        }

        public DokumentUtworzonyDTO DodajPW(DokumentPWNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajPW", dto, requestId, cancellationToken);
        }

        public DokumentUtworzonyDTO DodajPZ(DokumentPZNowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajPZ", dto, requestId, null);
        }

        /// <summary>
        /// DodajPZ(dto, "r1") binds to the overload above and DodajPZ(dto) to this one; both reach
        /// Call with "DodajPZ", the same payload and a null token.
        /// </summary>
        public DokumentUtworzonyDTO DodajPZ(DokumentPZNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajPZ", dto, requestId, cancellationToken);
        }

        public DokumentUtworzonyDTO DodajRE(DokumentRENowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajRE", dto, requestId, null);
        }

        public DokumentUtworzonyDTO DodajRE(DokumentRENowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajRE", dto, requestId, cancellationToken);
        }

        public DokumentUtworzonyDTO DodajRW(DokumentRWNowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajRW", dto, requestId, null);
        }

        public DokumentUtworzonyDTO DodajRW(DokumentRWNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajRW", dto, requestId, cancellationToken);
        }

        public DokumentUtworzonyDTO DodajWZ(DokumentWZNowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajWZ", dto, requestId, null);
        }

        public DokumentUtworzonyDTO DodajWZ(DokumentWZNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajWZ", dto, requestId, cancellationToken);
        }

        public DokumentUtworzonyDTO DodajZO(DokumentZONowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajZO", dto, requestId, null);
        }

        public DokumentUtworzonyDTO DodajZO(DokumentZONowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajZO", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// DodajZW closes the Dodaj run; its result, like the others', is returned exactly as Call
        /// gives it, with no null check.
        /// </summary>
        public DokumentUtworzonyDTO DodajZW(DokumentZWNowyDTO dto, string requestId)
        {
            return Call<DokumentUtworzonyDTO>("DodajZW", dto, requestId, null);
        }

        public DokumentUtworzonyDTO DodajZW(DokumentZWNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentUtworzonyDTO>("DodajZW", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// DodajPozycjeTID returns an array of UtworzonyRekordDTO instead of a single record, and
        /// its payload type name is plural, DokumentPozycjeNoweDTO; an empty or null array comes
        /// back unchanged, since nothing here inspects it.
        /// </summary>
        public UtworzonyRekordDTO[] DodajPozycjeTID(DokumentPozycjeNoweDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO[]>("DodajPozycjeTID", dto, requestId, null);
        }

        public UtworzonyRekordDTO[] DodajPozycjeTID(DokumentPozycjeNoweDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO[]>("DodajPozycjeTID", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// FormyPlatnosci, InformacjeORealizacjiZamowien, Powiazane and Rodzaje return bare arrays,
        /// while Lista and Pozycje return wrapper types.
        /// </summary>
        public FormaPlatnosciDTO[] FormyPlatnosci(FormaPlatnosciZapytanieDTO dto, string requestId)
        {
            return Call<FormaPlatnosciDTO[]>("FormyPlatnosci", dto, requestId, null);
        }

        public FormaPlatnosciDTO[] FormyPlatnosci(FormaPlatnosciZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<FormaPlatnosciDTO[]>("FormyPlatnosci", dto, requestId, cancellationToken);
        }

        public ZamowienieInfoDTO[] InformacjeORealizacjiZamowien(ZamowienieInfoZapytanieDTO dto, string requestId)
        {
            return Call<ZamowienieInfoDTO[]>("InformacjeORealizacjiZamowien", dto, requestId, null);
        }

        public ZamowienieInfoDTO[] InformacjeORealizacjiZamowien(ZamowienieInfoZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ZamowienieInfoDTO[]>("InformacjeORealizacjiZamowien", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Lista returns a dedicated DokumentListaDTO rather than the ListaRekordowDTO wrapper that
        /// Pozycje uses below.
        /// </summary>
        public DokumentListaDTO Lista(DokumentZapytanieDTO dto, string requestId)
        {
            return Call<DokumentListaDTO>("Lista", dto, requestId, null);
        }

        public DokumentListaDTO Lista(DokumentZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentListaDTO>("Lista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Powiazane returns the DokumentPowiazanyDTO array unchanged; an empty array and a null
        /// both pass through exactly as Call returns them.
        /// </summary>
        public DokumentPowiazanyDTO[] Powiazane(DokumentPowiazaniaZapytanieDTO dto, string requestId)
        {
            return Call<DokumentPowiazanyDTO[]>("Powiazane", dto, requestId, null);
        }

        public DokumentPowiazanyDTO[] Powiazane(DokumentPowiazaniaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentPowiazanyDTO[]>("Powiazane", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Pozycje wraps DokumentPozycjaDTO rows in ListaRekordowDTO; its query type
        /// DokumentPozycjaZapytanieDTO is separate from the document query used by Lista and Usun.
        /// </summary>
        public ListaRekordowDTO<DokumentPozycjaDTO> Pozycje(DokumentPozycjaZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<DokumentPozycjaDTO>>("Pozycje", dto, requestId, null);
        }

        public ListaRekordowDTO<DokumentPozycjaDTO> Pozycje(DokumentPozycjaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<DokumentPozycjaDTO>>("Pozycje", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// PrzygotujPozycje returns a DokumentPozycjaNowaDTO rather than a created record; this
        /// controller neither stores it nor passes it on to DodajPozycjeTID, so any chaining is
        /// left to the caller.
        /// </summary>
        public DokumentPozycjaNowaDTO PrzygotujPozycje(DokumentPozycjaPrzygotujZapytanieDTO dto, string requestId)
        {
            return Call<DokumentPozycjaNowaDTO>("PrzygotujPozycje", dto, requestId, null);
        }

        public DokumentPozycjaNowaDTO PrzygotujPozycje(DokumentPozycjaPrzygotujZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentPozycjaNowaDTO>("PrzygotujPozycje", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Rodzaje here returns a DokumentRodzajDTO array, whereas the Zdarzenie controller's
        /// Rodzaje returns a ListaDTO, so the shared method name says nothing about a shared result
        /// shape.
        /// </summary>
        public DokumentRodzajDTO[] Rodzaje(DokumentRodzajZapytanieDTO dto, string requestId)
        {
            return Call<DokumentRodzajDTO[]>("Rodzaje", dto, requestId, null);
        }

        public DokumentRodzajDTO[] Rodzaje(DokumentRodzajZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<DokumentRodzajDTO[]>("Rodzaje", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Usun takes DokumentZapytanieDTO, the same type Lista takes, so one query object can feed
        /// either call; only the literal sent to Call decides which operation runs.
        /// </summary>
        public void Usun(DokumentZapytanieDTO dto, string requestId)
        {
            Call<object>("Usun", dto, requestId, null);
        }

        public void Usun(DokumentZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Usun", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Pozycja removal goes under "UsunieciePozycji", a literal that matches the method name
        /// exactly, with its own DokumentPozycjaUsuniecieDTO.
        /// </summary>
        public void UsunieciePozycji(DokumentPozycjaUsuniecieDTO dto, string requestId)
        {
            Call<object>("UsunieciePozycji", dto, requestId, null);
        }

        public void UsunieciePozycji(DokumentPozycjaUsuniecieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("UsunieciePozycji", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// The "_v2" suffix is part of the operation name Call receives, so dropping it from the
        /// literal would send a different name even though the method name stayed the same.
        /// </summary>
        public void Zamknij_v2(DokumentZamkniecieDTO dto, string requestId)
        {
            Call<object>("Zamknij_v2", dto, requestId, null);
        }

        public void Zamknij_v2(DokumentZamkniecieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Zamknij_v2", dto, requestId, cancellationToken);
        }
    }
}
