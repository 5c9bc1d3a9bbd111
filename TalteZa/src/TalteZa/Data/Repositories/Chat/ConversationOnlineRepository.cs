/*
 * Reads chat conversations from the Vendo API and marks them read for the current user. GetList
 * wraps the conversation-list call in a VendoApiLazyList filtered by search text or IDs, and Get
 * reuses it for a single ID.
 */
using System.Collections.Generic;
using System.Linq;
using Vendo.API.DTO.Pracownicy;
using Allaren.Data.Integration;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.Chat;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.Chat
{
	public class ConversationOnlineRepository : Allaren.Data.Repositories.Repository<Conversation>, IConversationRepository
	{
		public IList<ConversationListItemModel> GetList(string searchFilter = null, int[] conversationsIds = null)
		{
			return VendoApiLazyList.Create(VendoQueryHelper.GetConversationsQuery(searchFilter, conversationsIds), ProfileManager.Instance.Api.VendoUserContext.PracownicyChat.ListaKonwersacje, VendoMapper.ReadConversationListItem);
		}

        public Conversation GetLatestConversation()
        {
            // Takes only the first record of the latest-conversation query and returns null when
            // there is none.
            ChatKonwersacjaDTO dto = ProfileManager.Instance.Api.VendoUserContext.PracownicyChat.ListaKonwersacje(VendoQueryHelper.GetLatestConversationQuery()).Rekordy.FirstOrDefault();

            if (dto == null)
                return null;

            return VendoMapper.ReadConversation(dto);
        }

        public void MarkAsRead(int conversationId)
        {
            ProfileManager.Instance.Api.VendoUserContext.PracownicyChat.UstawWiadomoscJakoOdczytana(new ChatWiadomoscOdczytanaDTO()
            {
                UzytkownikID = ProfileManager.Instance.Profile.VendoUserID.Value,
                KonwersacjaID = conversationId
            });
        }

        public override Conversation Get(params object[] key)
        {
            // The first key must be a boxed int or the cast throws; the result is the matching
            // item's Model, or null when no item has that ID.
            int id = (int)key[0];
            return GetList(null, new int[] { id }).FirstOrDefault(x => x.Id == id)?.Model;
        }
    }
}
