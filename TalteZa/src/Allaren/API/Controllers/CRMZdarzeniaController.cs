/*
 * Forwards the Zdarzenie operations to the inherited Call: adding, updating and deleting records,
 * their Podzdarzenie, Powiazanie and Kontrola variants, plus listing, priority and kind lookups
 * and the two Ustaw setters. Each method passes a fixed operation name literal, its payload, a
 * request id and an optional cancellation token, and returns Call's result typed by the generic
 * argument, or drops it where the method is void. Most operations come as two overloads that reach
 * the same Call; UsunPodzdarzenie has a single signature with no request id and a payload built
 * from two integers.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class CRMZdarzeniaController : ApiController
    {
        /// <summary>
        /// The context is handed to ApiController unchanged; this class declares no fields of its
        /// own.
        /// </summary>
        public CRMZdarzeniaController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// When called as Aktualizuj(dto, "r1"), both overloads apply and C# picks this one because
        /// it needs no default argument; Aktualizuj(dto) or any call naming a token binds to the
        /// next overload. Either way Call receives the same name, payload and request id.
        /// </summary>
        public void Aktualizuj(ZdarzenieAktualizacjaDTO dto, string requestId)
        {
            Call<object>("Aktualizuj", dto, requestId, null);
        }

        public void Aktualizuj(ZdarzenieAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Aktualizuj", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Podzdarzenie updates go under their own literal "AktualizujPodzdarzenie" with a
        /// PodzdarzenieAktualizacjaDTO; the literal, not the method name, selects the operation.
        /// </summary>
        public void AktualizujPodzdarzenie(PodzdarzenieAktualizacjaDTO dto, string requestId)
        {
            Call<object>("AktualizujPodzdarzenie", dto, requestId, null);
        }

        public void AktualizujPodzdarzenie(PodzdarzenieAktualizacjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("AktualizujPodzdarzenie", dto, requestId, cancellationToken);
        }

        public UtworzonyRekordDTO Dodaj(ZdarzenieNoweDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, null);
        }

        public UtworzonyRekordDTO Dodaj(ZdarzenieNoweDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("Dodaj", dto, requestId, cancellationToken);
        }

        public UtworzonyRekordDTO DodajKontrole(ZdarzenieKontrolaDodajDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("DodajKontrole", dto, requestId, null);
        }

        public UtworzonyRekordDTO DodajKontrole(ZdarzenieKontrolaDodajDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("DodajKontrole", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Unlike the other Dodaj methods, which yield a UtworzonyRekordDTO, this one returns a
        /// PodzdarzenieZwracaneDTO, the same element type that Podzdarzenia lists.
        /// </summary>
        public PodzdarzenieZwracaneDTO DodajPodzdarzenie(PodzdarzenieNoweDTO dto, string requestId)
        {
            return Call<PodzdarzenieZwracaneDTO>("DodajPodzdarzenie", dto, requestId, null);
        }

        public PodzdarzenieZwracaneDTO DodajPodzdarzenie(PodzdarzenieNoweDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<PodzdarzenieZwracaneDTO>("DodajPodzdarzenie", dto, requestId, cancellationToken);
        }

        public UtworzonyRekordDTO DodajPowiazanie(ZdarzeniePowiazanieNoweDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("DodajPowiazanie", dto, requestId, null);
        }

        public UtworzonyRekordDTO DodajPowiazanie(ZdarzeniePowiazanieNoweDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("DodajPowiazanie", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// DodajWedlugProcedury has its own payload type but shares the UtworzonyRekordDTO result
        /// with Dodaj, DodajKontrole and DodajPowiazanie.
        /// </summary>
        public UtworzonyRekordDTO DodajWedlugProcedury(ZdarzenieWedlugProceduryNoweDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("DodajWedlugProcedury", dto, requestId, null);
        }

        public UtworzonyRekordDTO DodajWedlugProcedury(ZdarzenieWedlugProceduryNoweDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("DodajWedlugProcedury", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Kontrola reads back a single ZdarzenieKontrolaDTO, while DodajKontrole sends a
        /// ZdarzenieKontrolaDodajDTO and gets a UtworzonyRekordDTO back.
        /// </summary>
        public ZdarzenieKontrolaDTO Kontrola(ZdarzenieKontrolaZapytanieDTO dto, string requestId)
        {
            return Call<ZdarzenieKontrolaDTO>("Kontrola", dto, requestId, null);
        }

        public ZdarzenieKontrolaDTO Kontrola(ZdarzenieKontrolaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ZdarzenieKontrolaDTO>("Kontrola", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Lista returns a dedicated ZdarzenieListaDTO rather than one of the generic
        /// ListaRekordowDTO wrappers the other controllers' Lista methods use.
        /// </summary>
        public ZdarzenieListaDTO Lista(ZdarzenieZapytanieDTO dto, string requestId)
        {
            return Call<ZdarzenieListaDTO>("Lista", dto, requestId, null);
        }

        public ZdarzenieListaDTO Lista(ZdarzenieZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ZdarzenieListaDTO>("Lista", dto, requestId, cancellationToken);
        }

        public ListaDTO<ZdarzeniePriorytetDTO> Priorytety(ZdarzeniePriorytetZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<ZdarzeniePriorytetDTO>>("Priorytety", dto, requestId, null);
        }

        public ListaDTO<ZdarzeniePriorytetDTO> Priorytety(ZdarzeniePriorytetZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<ZdarzeniePriorytetDTO>>("Priorytety", dto, requestId, cancellationToken);
        }

        public ListaDTO<ZdarzenieRodzajDTO> Rodzaje(ZdarzenieRodzajeZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<ZdarzenieRodzajDTO>>("Rodzaje", dto, requestId, null);
        }

        public ListaDTO<ZdarzenieRodzajDTO> Rodzaje(ZdarzenieRodzajeZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<ZdarzenieRodzajDTO>>("Rodzaje", dto, requestId, cancellationToken);
        }

        public void UstawPriorytet(ZdarzeniePriorytetZmianaDTO dto, string requestId)
        {
            Call<object>("UstawPriorytet", dto, requestId, null);
        }

        public void UstawPriorytet(ZdarzeniePriorytetZmianaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("UstawPriorytet", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Call&lt;bool&gt; makes the operation's result a boolean handed straight back; this is
        /// the only operation here whose result is neither a DTO nor discarded.
        /// </summary>
        public bool UstawStanRealizacji(ZdarzenieStanRealizacjiDTO dto, string requestId)
        {
            return Call<bool>("UstawStanRealizacji", dto, requestId, null);
        }

        public bool UstawStanRealizacji(ZdarzenieStanRealizacjiDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<bool>("UstawStanRealizacji", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// The payload here is a bare int rather than a DTO, passed to Call as given; Usun(42)
        /// binds to the next overload and sends 42 with a null request id and token.
        /// </summary>
        public void Usun(int dto, string requestId)
        {
            Call<object>("Usun", dto, requestId, null);
        }

        public void Usun(int dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("Usun", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// This is the only operation without a request id parameter, so Call always gets null for
        /// it. The two ints are wrapped in an anonymous object whose property names, ZdarzenieID
        /// and PracownikID, come from the initializer, so renaming them changes what Call receives;
        /// UsunPodzdarzenie(7, 3) passes { ZdarzenieID = 7, PracownikID = 3 }.
        /// </summary>
        public void UsunPodzdarzenie(int zdarzenieID, int pracownikID, CancellationToken? cancellationToken = null)
        {
            Call<object>("UsunPodzdarzenie", new { ZdarzenieID = zdarzenieID, PracownikID = pracownikID }, null, cancellationToken);
        }

        /// <summary>
        /// UsunPowiazanie takes a dedicated ZdarzeniePowiazanieUsuniecieDTO and drops Call's
        /// result.
        /// </summary>
        public void UsunPowiazanie(ZdarzeniePowiazanieUsuniecieDTO dto, string requestId)
        {
            Call<object>("UsunPowiazanie", dto, requestId, null);
        }

        public void UsunPowiazanie(ZdarzeniePowiazanieUsuniecieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("UsunPowiazanie", dto, requestId, cancellationToken);
        }

        public ListaDTO<PodzdarzenieZwracaneDTO> Podzdarzenia(PodzdarzeniaZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<PodzdarzenieZwracaneDTO>>("Podzdarzenia", dto, requestId, null);
        }

        public ListaDTO<PodzdarzenieZwracaneDTO> Podzdarzenia(PodzdarzeniaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<PodzdarzenieZwracaneDTO>>("Podzdarzenia", dto, requestId, cancellationToken);
        }
    }
}
