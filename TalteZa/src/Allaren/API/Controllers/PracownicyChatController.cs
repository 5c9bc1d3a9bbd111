/*
 * Wraps the chat operations: listing users, conversations, messages and unread messages, marking a
 * message as read, sending a message, and adding or editing a conversation. Each method forwards
 * its operation name, DTO, request id and optional token to the inherited Call<T>. Unlike most
 * operations here, DodajKonwersacje and EdytujKonwersacje have only the optional-token overload.
 */
using System.Threading;

namespace Allaren.API.Controllers
{
    public class PracownicyChatController : ApiController
    {
        public PracownicyChatController(ApiContext context) : base(context)
        {
        }

        /// <summary>
        /// The operation name "ListUzytkownikow" is sent exactly as written, matching the method
        /// name.
        /// </summary>
        public ListaDTO<ChatUzytkownikDTO> ListUzytkownikow(ChatUzytkownikZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<ChatUzytkownikDTO>>("ListUzytkownikow", dto, requestId, null);
        }

        public ListaDTO<ChatUzytkownikDTO> ListUzytkownikow(ChatUzytkownikZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<ChatUzytkownikDTO>>("ListUzytkownikow", dto, requestId, cancellationToken);
        }

        public ListaDTO<ChatKonwersacjaDTO> ListaKonwersacje(ChatKonwersacjeZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<ChatKonwersacjaDTO>>("ListaKonwersacje", dto, requestId, null);
        }

        public ListaDTO<ChatKonwersacjaDTO> ListaKonwersacje(ChatKonwersacjeZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<ChatKonwersacjaDTO>>("ListaKonwersacje", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// All messages and unread messages, below, share ChatWiadomoscDTO as the element type but
        /// take different query DTOs.
        /// </summary>
        public ListaDTO<ChatWiadomoscDTO> ListaWiadomosci(ChatWiadomosciZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<ChatWiadomoscDTO>>("ListaWiadomosci", dto, requestId, null);
        }

        public ListaDTO<ChatWiadomoscDTO> ListaWiadomosci(ChatWiadomosciZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<ChatWiadomoscDTO>>("ListaWiadomosci", dto, requestId, cancellationToken);
        }

        public ListaDTO<ChatWiadomoscDTO> ListaWiadomosciNieodczytane(ChatWiadomosciNieodczytaneZapytanieDTO dto, string requestId)
        {
            return Call<ListaDTO<ChatWiadomoscDTO>>("ListaWiadomosciNieodczytane", dto, requestId, null);
        }

        public ListaDTO<ChatWiadomoscDTO> ListaWiadomosciNieodczytane(ChatWiadomosciNieodczytaneZapytanieDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<ListaDTO<ChatWiadomoscDTO>>("ListaWiadomosciNieodczytane", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Returns nothing; the value of Call&lt;object&gt; is discarded.
        /// </summary>
        public void UstawWiadomoscJakoOdczytana(ChatWiadomoscOdczytanaDTO dto, string requestId)
        {
            Call<object>("UstawWiadomoscJakoOdczytana", dto, requestId, null);
        }

        public void UstawWiadomoscJakoOdczytana(ChatWiadomoscOdczytanaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            Call<object>("UstawWiadomoscJakoOdczytana", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Sending returns UtworzonyRekordDTO.
        /// </summary>
        public UtworzonyRekordDTO WyslijWiadomosc(ChatWiadomoscNowaDTO dto, string requestId)
        {
            return Call<UtworzonyRekordDTO>("WyslijWiadomosc", dto, requestId, null);
        }

        public UtworzonyRekordDTO WyslijWiadomosc(ChatWiadomoscNowaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("WyslijWiadomosc", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Only this optional overload exists, so DodajKonwersacje(dto, "r1") binds here with a
        /// null token.
        /// </summary>
        public UtworzonyRekordDTO DodajKonwersacje(ChatKonwersacjaNowaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<UtworzonyRekordDTO>("DodajKonwersacje", dto, requestId, cancellationToken);
        }

        /// <summary>
        /// Returns the bool from Call&lt;bool&gt;, the only bool result in these controllers; it
        /// has no two-argument overload either.
        /// </summary>
        public bool EdytujKonwersacje(ChatKonwersacjaEdycjaDTO dto, string requestId = null, CancellationToken? cancellationToken = null)
        {
            return Call<bool>("EdytujKonwersacje", dto, requestId, cancellationToken);
        }
    }
}
