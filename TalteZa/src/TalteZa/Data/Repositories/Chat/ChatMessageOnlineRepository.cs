/*
 * Reads, sends and marks chat messages through the Vendo API's employee chat service, mapping DTOs
 * to app models with VendoMapper. Queries come from VendoQueryHelper, and the current profile's
 * user ID serves as sender and reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vendo.API.DTO.Pracownicy;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.Chat;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.Chat
{
	public class ChatMessageOnlineRepository : Allaren.Data.Repositories.Repository<ChatMessage>, IChatMessageRepository
	{
		public IList<MessageListItemModel> GetList(int conversationId, int? limit = null, int? olderThanId = null, int? newerThanId = null)
		{
			return ProfileManager.Instance.Api.VendoUserContext.PracownicyChat.ListaWiadomosci(VendoQueryHelper.GetChatMessagesQuery(conversationId, limit, olderThanId, newerThanId)).Rekordy.Select(VendoMapper.ReadChatMessageListItemModel).ToList();
		}

		public IList<ChatMessage> GetUnreadList(int employeeId, DateTime? fromDate)
		{
			IEnumerable<ChatWiadomoscDTO> dtos =
				  ProfileManager.Instance.Api.VendoUserContext.PracownicyChat.ListaWiadomosciNieodczytane(
				   VendoQueryHelper.GetUnreadChatMessagesQuery(employeeId, fromDate)).Rekordy;

			// fromDate also goes into the query, but the records are filtered again here so none
			// sent before it are returned.
			if (fromDate.HasValue)
				dtos = dtos.Where(x => x.DataWyslania >= fromDate.Value);

			return dtos.Select(VendoMapper.ReadChatMessage).ToList();
		}

		public void Send(ConversationMember[] receivers, string message, int? conversationId)
		{
			var newMessage = new ChatWiadomoscNowaDTO()
			{
				NadawcaID = ProfileManager.Instance.Profile.VendoUserID.Value,
				Tresc = message,
				KonwersacjaID = conversationId,
			};

			// If any receiver is a non-person, every receiver is sent as a typed identifier; only
			// an all-person list goes as employee entries, and an empty array also takes that
			// branch.
			if (receivers.Any(x => x.Type != ConversationMemberType.Person))
				newMessage.IdentyfikatoryOdbiorcow = receivers.Select(x => new ChatOdbiorcaWiadomosciDTO() { ID = x.Id, Typ = x.Type }).ToArray();
			else
				newMessage.Odbiorcy = receivers.Select(x => new PracownikGrupaZapytanieDTO() { PracownikID = x.Id }).ToArray();

			ProfileManager.Instance.Api.VendoUserContext.PracownicyChat.WyslijWiadomosc(newMessage);
		}

		public void MarkAsRead(int messageId, int conversationId)
		{
			// Marks one message in the given conversation as read for the current user, whose ID
			// must be set or Value throws.
			ProfileManager.Instance.Api.VendoUserContext.PracownicyChat.UstawWiadomoscJakoOdczytana(new ChatWiadomoscOdczytanaDTO()
			{
				UzytkownikID = ProfileManager.Instance.Profile.VendoUserID.Value,
				WiadomoscID = messageId,
				KonwersacjaID = conversationId
			});
		}
	}
}
