using System.Collections.Generic;
using System.Linq;
using Allaren.Modules.Chat.Logic.VPhone.Identities;
using TalteZa.Data;

namespace Allaren.Modules.Chat.Logic.VPhone
{
    /// <summary>
    /// The chat's users as identities: the logged-in user's own (<see cref="UserIdentity"/>) and the ones that are
    /// active now (<see cref="ActiveIdentities"/>), read once from the API's chat users.
    /// </summary>
    public class ChatRoom
    {
        private readonly IList<ChatUserIdentity> _identities;

        public ChatUserIdentity UserIdentity { get; }

        public IList<IChatIdentity> ActiveIdentities { get; }

        public ChatRoom(int userId)
        {
            var users = UnitOfWork.Instance.ChatUserRepository.GetList().ToList();
            _identities = users.Select(x => new ChatUserIdentity(x.Id, x.Name)).ToList();
            ActiveIdentities = _identities.Where(x => users.First(u => u.Id == x.Id).IsActive).Cast<IChatIdentity>().ToList();
            UserIdentity = GetIdentity(userId);
        }

        /// <summary>The identity of the user <paramref name="userId"/> (one that the chat does not list gets the employee's name).</summary>
        public ChatUserIdentity GetIdentity(int userId)
        {
            var identity = _identities.FirstOrDefault(x => x.Id == userId);
            if (identity == null)
                _identities.Add(identity = new ChatUserIdentity(userId, DbDictionaries.GetEmployee(userId)?.Name));
            return identity;
        }
    }
}
