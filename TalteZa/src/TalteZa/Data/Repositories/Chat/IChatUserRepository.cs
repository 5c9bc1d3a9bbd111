/*
 * Repository of chat users that lists them as list items, optionally narrowed by search text.
 */
using System.Collections.Generic;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.Chat;

namespace TalteZa.Data.Repositories.Chat
{
    /// <summary>
    /// Repozytorium użytkowników/pracowników/podwykonawców dla chata
    /// </summary>
    public interface IChatUserRepository : IRepository<ChatUser>
    {
        IList<ChatUserListItemModel> GetList(string searchFilter = null);
    }
}
