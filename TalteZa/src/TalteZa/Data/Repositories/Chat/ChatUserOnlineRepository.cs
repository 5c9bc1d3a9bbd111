/*
 * Lists chat users from the Vendo API, optionally narrowed by a search filter, through
 * VendoApiLazyList.Create with the built query, the user-list method and the item mapper.
 */
using System.Collections.Generic;
using Vendo.API.DTO.Pracownicy;
using Allaren.Data.Integration;
using TalteZa.Entities;
using TalteZa.Data.Integration;
using TalteZa.Models.Chat;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.Chat
{
	public class ChatUserOnlineRepository : Allaren.Data.Repositories.Repository<ChatUser>, IChatUserRepository
	{
		public IList<ChatUserListItemModel> GetList(string searchFilter = null)
		{
			return VendoApiLazyList.Create(VendoQueryHelper.GetChatUserQuery(searchFilter), ProfileManager.Instance.Api.VendoUserContext.PracownicyChat.ListUzytkownikow, VendoMapper.ReadChatUserListItemModel);
		}
	}
}
