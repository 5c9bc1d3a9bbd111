/*
 * Forwards twelve actions to the inherited Call<T>, each exposed as a pair of overloads that
 * differ only in whether a CancellationToken can be passed. Most actions take a dedicated DTO.
 * SkrotUsun and SkrotGrupaUsun take a bare int array, and WidokStartowyUstaw takes a plain string,
 * so for those three the value handed to Call is that array or string itself. Results range from
 * ListaRekordowDTO wrappers and a plain array to int? and no value at all. The class keeps no
 * fields, and the ApiContext goes straight to the base constructor.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class ProgramTalteZaController : ApiController
    {
        public ProgramTalteZaController(ApiContext context) : base(context)
        {
        }

        public ListaRekordowDTO<TalteZaMobilnySzablonWydrukuDTO> MobilneSzablonyWydruku(TalteZaMobilnySzablonWydrukuZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<TalteZaMobilnySzablonWydrukuDTO>>("MobilneSzablonyWydruku", dto, requestId, null);
        }

        public ListaRekordowDTO<TalteZaMobilnySzablonWydrukuDTO> MobilneSzablonyWydruku(TalteZaMobilnySzablonWydrukuZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<TalteZaMobilnySzablonWydrukuDTO>>("MobilneSzablonyWydruku", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Unlike the Dodaj actions in the other controllers, SkrotDodaj returns int? rather than
        /// UtworzonyRekordDTO. A null from Call is returned unchanged, so callers must handle it.
        /// </summary>
        public int? SkrotDodaj(TalteZaSkrotAplikacjiNowyDTO dto, string requestId)
        {
            return Call<int?>("SkrotDodaj", dto, requestId, null);
        }

        public int? SkrotDodaj(TalteZaSkrotAplikacjiNowyDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<int?>("SkrotDodaj", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Edits return nothing: Call&lt;object&gt; is invoked only for its effect and its result
        /// is discarded.
        /// </summary>
        public void SkrotEdycja(TalteZaSkrotAplikacjiEdycjaDTO dto, string requestId)
        {
            Call<object>("SkrotEdycja", dto, requestId, null);
        }

        public void SkrotEdycja(TalteZaSkrotAplikacjiEdycjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("SkrotEdycja", dto, requestId, cancellationToken);
        }

        public int? SkrotGrupaDodaj(TalteZaSkrotAplikacjiGrupaNowaDTO dto, string requestId)
        {
            return Call<int?>("SkrotGrupaDodaj", dto, requestId, null);
        }

        public int? SkrotGrupaDodaj(TalteZaSkrotAplikacjiGrupaNowaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<int?>("SkrotGrupaDodaj", dto, requestId, cancellationToken);
        }

        public void SkrotGrupaEdycja(TalteZaSkrotAplikacjiGrupaEdycjaDTO dto, string requestId)
        {
            Call<object>("SkrotGrupaEdycja", dto, requestId, null);
        }

        public void SkrotGrupaEdycja(TalteZaSkrotAplikacjiGrupaEdycjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("SkrotGrupaEdycja", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// The int array goes to Call unchanged; nothing here checks it, so an empty or null array
        /// reaches Call as it is.
        /// </summary>
        public void SkrotGrupaUsun(int[] dto, string requestId)
        {
            Call<object>("SkrotGrupaUsun", dto, requestId, null);
        }

        public void SkrotGrupaUsun(int[] dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("SkrotGrupaUsun", dto, requestId, cancellationToken);
        }

        public void SkrotUsun(int[] dto, string requestId)
        {
            Call<object>("SkrotUsun", dto, requestId, null);
        }

        public void SkrotUsun(int[] dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("SkrotUsun", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Both list actions here return ListaRekordowDTO with a single type argument. The Lista
        /// actions in ProdukcjaZlecenieController and SerwisZleceniaController carry a second type
        /// argument.
        /// </summary>
        public ListaRekordowDTO<TalteZaSkrotAplikacjiGrupaDTO> SkrotyGrupyLista(TalteZaSkrotAplikacjiGrupaZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<TalteZaSkrotAplikacjiGrupaDTO>>("SkrotyGrupyLista", dto, requestId, null);
        }

        public ListaRekordowDTO<TalteZaSkrotAplikacjiGrupaDTO> SkrotyGrupyLista(TalteZaSkrotAplikacjiGrupaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<TalteZaSkrotAplikacjiGrupaDTO>>("SkrotyGrupyLista", dto, requestId, cancellationToken);
        }

        public ListaRekordowDTO<TalteZaSkrotAplikacjiDTO> SkrotyLista(TalteZaSkrotAplikacjiZapytanieDTO dto, string requestId)
        {
            return Call<ListaRekordowDTO<TalteZaSkrotAplikacjiDTO>>("SkrotyLista", dto, requestId, null);
        }

        public ListaRekordowDTO<TalteZaSkrotAplikacjiDTO> SkrotyLista(TalteZaSkrotAplikacjiZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaRekordowDTO<TalteZaSkrotAplikacjiDTO>>("SkrotyLista", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Ustawienia is the only action in this class that returns a single DTO object rather than
        /// a list, an array, an int? or nothing.
        /// </summary>
        public TalteZaUstawieniaDTO Ustawienia(TalteZaUstawieniaZapytanieDTO dto, string requestId)
        {
            return Call<TalteZaUstawieniaDTO>("Ustawienia", dto, requestId, null);
        }

        public TalteZaUstawieniaDTO Ustawienia(TalteZaUstawieniaZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<TalteZaUstawieniaDTO>("Ustawienia", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Returns a plain array rather than a ListaRekordowDTO wrapper, and a null from Call
        /// passes straight back to the caller.
        /// </summary>
        public TalteZaWersjaInformacjeDTO[] WersjeAplikacji(TalteZaWersjaInformacjeZapytanieDTO dto, string requestId)
        {
            return Call<TalteZaWersjaInformacjeDTO[]>("WersjeAplikacji", dto, requestId, null);
        }

        public TalteZaWersjaInformacjeDTO[] WersjeAplikacji(TalteZaWersjaInformacjeZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<TalteZaWersjaInformacjeDTO[]>("WersjeAplikacji", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// The string itself is the value handed to Call for WidokStartowyUstaw; the signature
        /// allows null and passes it through.
        /// </summary>
        public void WidokStartowyUstaw(string dto, string requestId)
        {
            Call<object>("WidokStartowyUstaw", dto, requestId, null);
        }

        /// <summary>
        /// A call with one argument, WidokStartowyUstaw(value), binds here because the overload
        /// above has no optional parameters; both overloads pass the string on unchanged.
        /// </summary>
        public void WidokStartowyUstaw(string dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("WidokStartowyUstaw", dto, requestId, cancellationToken);
        }
    }
}
