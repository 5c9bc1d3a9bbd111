using System.Linq;
using TalteZa.Data;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Chat.ViewModels
{
    /// <summary>
    /// The active users to choose the members of a new conversation from (several at once).
    /// </summary>
    public class ChatUsersVM : SelectDisplayVM<ChatUserDisplayVM>
    {
        public ChatUsersVM() : base(true, true)
        {
            foreach (var user in UnitOfWork.Instance.ChatUserRepository.GetList().Where(x => x.IsActive))
                Items.Add(new ChatUserDisplayVM(user));
        }

        public override string ToString()
        {
            return "Użytkownicy";
        }
    }
}
